/*
 * Gems round progress bar that also holds a promo timer view. It sets progress, plays target and
 * show animations and gives a world position as the progress target.
 */
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.GemsCards.RoundProgressBar
{
    interface IGemsCardsRoundBarView: IContentView, IPromoTimerViewContainer
    {
        Vector2D ProgressTargetWorldPosition { get; }

        void PlayTargetAnimation();
        void SetProgress(int value);
        void ShowAnimation();
    }
}
