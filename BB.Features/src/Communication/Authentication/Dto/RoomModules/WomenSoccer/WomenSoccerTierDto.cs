/*
 * One tier with its goal and the milestones inside it.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerTierDto
    {
        public int tier;
        
        public int goal;

        public WomenSoccerMilestoneDto[] milestones;
    }
}
