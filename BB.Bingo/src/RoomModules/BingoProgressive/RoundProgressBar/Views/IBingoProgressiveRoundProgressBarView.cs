/*
 * Round progress bar that also hosts promo timers, shows a mode index out of a total, and plays an
 * awaitable step animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar.Views
{
    public interface IBingoProgressiveRoundProgressBarView : IContentView, IDisposableOwner, IPromoTimerViewContainer
    {
        Vector2D ProgressTargetWorldPosition { get; }
        void SetMode(int index, int total);
        Task PlayStepAnimationAsync();
    }
}
