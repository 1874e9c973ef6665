/*
 * A single flag that tells whether the boost tooltip is enabled.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerBoostTooltipDto
    {
        public bool enabled;
    }
}
