/*
 * A tier with goal, last flag and milestones.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailTierDto
    {
        public int tier;
        public int goal;
        public bool last;
        public PlainTrailMilestoneDto[] milestones;
    }
}
