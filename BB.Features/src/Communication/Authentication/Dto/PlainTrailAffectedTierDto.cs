/*
 * A tier touched by progress: goal, last flag, from and to values, finished flag, milestones and
 * completed milestones.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailAffectedTierDto
    {
        public int tier;
        public int goal;
        public bool last;
        public int from;
        public int to;
        public bool finished;
        public PlainTrailMilestoneDto[] milestones;
        public PlainTrailMilestoneDto[] completedMilestones;
    }
}
