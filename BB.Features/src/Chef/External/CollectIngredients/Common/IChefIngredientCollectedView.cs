/*
 * Content view for one collected ingredient: Setup binds its view model, a write-only Active flag
 * toggles it, animations play by reward rarity and a special flag, and a click reports the picked
 * ingredient.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.CollectIngredients.Common
{
    internal interface IChefIngredientCollectedView : IContentView
    {
        event Action<ChefPickedIngredientModel> IngredientClicked;

        bool Active { set; }

        void Setup(ChefIngredientCollectedViewModel viewModel);
        Task HideAsync();
        void PlayAnimations(RewardRarity rarity, bool isSpecial);
        Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial);
    }
}
