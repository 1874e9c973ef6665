/*
 * Holds a single integer timeout for the boost teaser.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerBoostTeaserDto
    {
        public int timeout;
    }
}
