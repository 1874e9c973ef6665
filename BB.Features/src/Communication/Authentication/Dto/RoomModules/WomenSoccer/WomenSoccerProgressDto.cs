/*
 * The current tier, milestone and progress values for the soccer module.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerProgressDto
    {
        public int tier;

        public int milestone;

        public int progress;
    }
}
