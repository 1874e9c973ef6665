/*
 * Treats Level and Collection rewards as container rewards, through an extension on RewardModel
 * that checks the model's type against a fixed array.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    public static class SummaryScreenRewardsExtensions
    {
        private static readonly RewardType[] ContainerRewards = { RewardType.Level, RewardType.Collection };

        public static bool IsContainerReward(this RewardModel rewardModel)
        {
            return rewardModel.Type.In(ContainerRewards);
        }
    }
}
