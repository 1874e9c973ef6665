/*
 * A shot tooltip switch plus an integer auto shot count.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerShotTooltipDto
    {
        public bool enabled;

        public int autoShotCount;
    }
}
