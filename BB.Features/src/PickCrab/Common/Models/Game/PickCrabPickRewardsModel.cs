/*
 * Holds the rewards of one crab pick, with pick and round rewards kept both as view models and as
 * ids, plus a feed post. The constructor also scans the pick rewards once to set two flags, so
 * callers can test a flag instead of searching the array.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.PickCrab.Common.Models.Game
{
    internal class PickCrabPickRewardsModel
    {
        public readonly int CrabNumber;
        public readonly PickCrabCompletedPart CompletedParts;
        public readonly RewardModel[] PickRewardViews;
        public readonly RewardModel[] RoundRewardViews;
        public readonly long[] PickRewardIds;
        public readonly long[] RoundRewardIds;
        public readonly FeedpostModel Feedpost;
        public readonly bool HasProgressRewards;
        public readonly bool HasBalloonsRewards;

        public PickCrabPickRewardsModel(int crabNumber,
                                        PickCrabCompletedPart completedParts,
                                        RewardModel[] pickRewardViews,
                                        RewardModel[] roundRewardViews,
                                        long[] pickRewardIds,
                                        long[] roundRewardIds,
                                        FeedpostModel feedpost)
        {
            CrabNumber = crabNumber;
            CompletedParts = completedParts;
            PickRewardViews = pickRewardViews;
            RoundRewardViews = roundRewardViews;
            PickRewardIds = pickRewardIds;
            RoundRewardIds = roundRewardIds;
            Feedpost = feedpost;

            // Only PickRewardViews is scanned, so round rewards never set the flags, and a null
            // array throws here. For example, pick rewards of types PickCrabProgress and
            // BalloonsBoost set both flags, while an empty array leaves both false.
            foreach (RewardModel rewardModel in PickRewardViews)
            {
                if (rewardModel.Type == RewardType.PickCrabProgress)
                {
                    HasProgressRewards = true;
                }
                
                if (rewardModel.Type == RewardType.BalloonsBoost)
                {
                    HasBalloonsRewards = true;
                }
            }
        }
    }
}
