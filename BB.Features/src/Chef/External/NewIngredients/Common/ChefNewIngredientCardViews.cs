/*
 * Card view contracts for a collected chef ingredient. The base view raises a click event carrying
 * the picked ingredient, is set up from a view model and plays animations chosen by rarity and a
 * special flag. The flying variant adds fly, align and blink steps, together with integer delay
 * and duration properties.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External.NewIngredients.Common {
    internal interface IChefIngredientCollectedView : IContentView {
        event Action<ChefPickedIngredientModel> IngredientClicked;

        bool Active { set; }

        void Setup(ChefIngredientCollectedViewModel viewModel);
        
        Task HideAsync();
        void PlayAnimations(RewardRarity rarity, bool isSpecial);
        Task PlayAnimationsAsync(RewardRarity rarity, bool isSpecial);
    }

	internal interface IChefIngredientCollectedFlyingView : IChefIngredientCollectedView {
		int FlyDelayMs { get; }
		int FlyFromChestDurationMs { get; }
		int AlignDurationMs { get; }
		int AlignFastDurationMs { get; }

		void FlyFromChest();
		void ShowAmount(long amount);
		void Blink(bool isFastMode);
		void ShowAlignAnimation();
		void ToShowState();
	}
}
