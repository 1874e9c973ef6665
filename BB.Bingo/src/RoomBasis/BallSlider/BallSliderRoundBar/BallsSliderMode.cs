/*
 * Two slider layouts, numbered so that Single is the default value.
 */
namespace BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar
{
    public enum BallsSliderMode
    {
        Single = 0,
        Multiply = 1,
    }
}
