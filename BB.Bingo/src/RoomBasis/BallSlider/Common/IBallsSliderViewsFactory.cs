/*
 * Creates a slider view for a given BallsSliderMode and a ball view for a given number.
 */
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views;

namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal interface IBallsSliderViewsFactory
    {
        IBallSliderView CreateBallSliderView(BallsSliderMode mode);
        IBallView CreateBallView(int number);
    }
}
