/*
 * Holds only the skin name for the ball slider.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BallSliderDto
    {
        public string skinName;
    }
}
