/*
 * Slider content view that adds ball views over a duration given in milliseconds. It also switches
 * the BallsSliderMode, cuts the slider down to a ball count and resets to its default state.
 */
using System.Threading;
using BB.Assets;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views
{
    public interface IBallSliderView : IContentView
    {
        ContainerNode ItemPlaceholder { get; }
        Task AddBallAsync(IBallView ballView, int durationMs, CancellationToken token);
        void SetMode(BallsSliderMode mode);
        void CutOnBallsCount(int ballsCount);
        void ResetToDefault();
    }
}
