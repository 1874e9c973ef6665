/*
 * Tier data that reuses the milestone and target types of the other soccer DTOs. It keeps separate
 * target arrays for the booster and non-booster cases.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerAffectedTierDto
    {
        public int tier;

        public int goal;

        public bool last;

        public WomenSoccerMilestoneDto[] milestones;

        public WomenSoccerMiniGameTargetDto[] targets;

        public WomenSoccerMiniGameTargetDto[] targetsWithBooster;

        public int from;

        public int to;

        public bool finished;

        public WomenSoccerMilestoneDto[] completedMilestones;
    }
}
