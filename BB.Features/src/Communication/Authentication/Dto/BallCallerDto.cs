/*
 * Holds only the skin name for the ball caller.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BallCallerDto
    {
        public string skinName;
    }
}
