/*
 * Disposable pantry passes tooltip. InitializeTemplate takes the pass template path, and
 * SetPantryPasses takes the pass view models with their benefit. IsTooltipShown reflects whether
 * the tooltip is shown.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses
{
    using System;
    using BB.Features.Chef.Popup.Pantry.PantryPasses;

    internal interface IChefGoldenPantryPantryPassesTooltipComponent : IDisposable
    {
        event Action ButtonClicked;

        void InitializeTemplate(string pantryPassPath);

        void SetPantryPasses(ChefPantryPassViewModel[] pantryPasses, ChefPantryPassBenefitViewModel pantryPassBenefit);

        void ShowTooltip();

        void HideTooltip();

        bool IsTooltipShown { get; }
    }
}
