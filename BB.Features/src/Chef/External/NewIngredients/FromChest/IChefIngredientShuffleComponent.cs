/*
 * Shuffle counter contracts. They set the shuffles left and the total, with or without animation,
 * play shuffle and all-finished sounds, and raise a rules click. The tooltip variant is disposable
 * and shows or hides shuffle hints.
 */
using System;
using BB.Assets;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IChefIngredientShuffleComponent {
        event Action RulesClicked;
        
		void SetAmount(int left, int total = -1);
		void SetAmountWithAnimation(int left, int total = -1);

		void PlayShuffleSound();
		void PlayFinishAllShufflesSound();
    }
    
    internal interface IChefIngredientShuffleWithTooltipsComponent : IChefIngredientShuffleComponent, IDisposable {
        void ShowClickToShuffleTooltip();
        void ShowShufflesLeftTooltip();
        void HideShufflesLeftTooltip();
        void ShowDoneShufflingTooltip();
    }
}
