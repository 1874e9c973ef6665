/*
 * Resolves the ball path as a string and takes no arguments.
 */
namespace BB.Bingo.RoomBasis.BallSlider.Common
{
    internal interface IBallsSliderPathResolver
    {
        string GetBallPath();
    }
}
