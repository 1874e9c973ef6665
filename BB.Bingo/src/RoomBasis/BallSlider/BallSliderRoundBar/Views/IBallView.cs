/*
 * Content view of one ball, whose integer number is set through SetNumber.
 */
using BB.Assets;

namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar.Views
{
    public interface IBallView : IContentView
    {
        void SetNumber(int number);
    }
}
