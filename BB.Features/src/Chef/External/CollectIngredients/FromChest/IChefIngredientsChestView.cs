/*
 * Content view for one ingredient chest. It takes a write-only number and its visibility flag, a
 * shuffle amount and a store benefit, and offers awaitable show, open (first, next, extra), skip,
 * hide and benefit animations. Clicks raise ChestButtonClicked.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefIngredientsChestView : IContentView
    {
        // Events
        event Action ChestButtonClicked;

        int Number { set; }
        bool NumberIsVisible { set; }
        void SetShufflesAmountSafe(int amount);
        void SetupBenefit(ChefStoreBenefitModel benefit);

        // Commands
        IDisposable BlockEvents();
        Task ShowAsync();
        Task ShowBenefitAsync();
        Task OpenAsync();
        Task ShowFastAsync();
        Task OpenFirstAsync();
        Task OpenNextAsync();
        Task OpenExtraAsync();
        Task HideAsync();
        Task SkipAsync();
        Task ShowWithBenefitAsync(ChefStoreBenefitModel benefit);
        Task ShowFastWithBenefitAsync(ChefStoreBenefitModel benefit);
        Task OpenBenefitAsync();
        Task HideBenefitAsync();
    }
}
