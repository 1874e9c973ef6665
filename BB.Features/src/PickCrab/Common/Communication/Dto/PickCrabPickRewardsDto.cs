/*
 * Result of one pick: the crab picked, round and level completion flags, reward views for display,
 * rewards whose ids are kept, and brag info.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;

namespace BB.Features.PickCrab.Common.Communication.Dto
{
    internal class PickCrabPickRewardsDto
    {
        public int crabNumber;
        public bool isRoundCompleted;
        public bool isLevelCompleted;
        public RewardDto[] pickRewardViews;
        public RewardDto[] roundRewardViews;
        public RewardDto[] pickRewards;
        public RewardDto[] roundRewards;
        public BragInfoDto bragInfo;
    }
}
