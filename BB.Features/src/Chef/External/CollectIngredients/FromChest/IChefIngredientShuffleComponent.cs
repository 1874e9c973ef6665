/*
 * Disposable shuffle UI that shows and hides shuffle tooltips, sets the count of shuffles left
 * with or without animation, plays shuffle sounds and raises RulesClicked.
 */
using System;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefIngredientShuffleComponent : IDisposable
    {
        // Events
        event Action RulesClicked;

        // Commands
        void ShowClickToShuffleTooltip();
        void ShowShufflesLeftTooltip();
        void HideShufflesLeftTooltip();
        void ShowDoneShufflingTooltip();
        /// <summary>
        /// total is optional and is -1 when left out; the animated setter shares the same default.
        /// </summary>
        void SetAmount(int left, int total = -1);
        void SetAmountWithAnimation(int left, int total = -1);
        void PlayShuffleSound();
        void PlayFinishAllShufflesSound();
    }
}
