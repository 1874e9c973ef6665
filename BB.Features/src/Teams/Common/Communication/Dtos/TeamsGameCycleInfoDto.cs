/*
 * Shape of one team game cycle: the user's trophies, and the shared trophy progress against its
 * target. It also carries the time until the cycle ends in milliseconds and each teammate's
 * points. Milestones come in two arrays, one for this cycle and one for rewards left uncollected
 * from earlier cycles.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamGameCycleInfoDto {
        public long cycleId;
        public int userCurrentProgressTrophies;
        public int sharedGoalCurrentProgressTrophies;
        public int sharedGoalTargetTrophies;
        public long cycleEndsInMillis;
        public TeamMateProgressDto[] clanMateProgresses;
        public TeamMilestoneDto[] milestones;
        public TeamMilestoneDto[] notCollectedRewardsFromPreviousCycles;
    }

    public class TeamMateProgressDto {
        public string userId;
        public int userCurrentProgressPoints;
    }

    /// <summary>
    /// A milestone has an index, a trophy target, a collected flag and per-user SKU rewards.
    /// </summary>
    public class TeamMilestoneDto {
        public int index;
        public int targetTrophies;
        public bool collected;
        /// <summary>
        /// Nullable, so a milestone can arrive without a bonus id to collect.
        /// </summary>
        public long? bonusIdToCollect;
        public SkuRewardDto[] userRewards;
    }
}
