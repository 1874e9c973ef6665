/*
 * Groups the boost teaser and tooltip settings for the soccer module.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerBoostDto
    {
        public WomenSoccerBoostTeaserDto teaser;
        
        public WomenSoccerBoostTooltipDto tooltip;
    }
}
