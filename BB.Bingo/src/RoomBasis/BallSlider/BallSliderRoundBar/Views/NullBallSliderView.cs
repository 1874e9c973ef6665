/*
 * Fills the ball slider slot when no real view is set. Every method does nothing, AddBallAsync
 * completes at once and ItemPlaceholder is null.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views
{
    internal class NullBallSliderView : NullContentViewBase, IBallSliderView
    {
        public Task AddBallAsync(IBallView ballView, int durationMs, CancellationToken token) => Task.CompletedTask;

        public ContainerNode ItemPlaceholder => null as ContainerNode;

        public void SetMode(BallsSliderMode mode)
        {
        }

        public void CutOnBallsCount(int ballsCount)
        {
        }

        public void ResetToDefault()
        {
        }
    }
}
