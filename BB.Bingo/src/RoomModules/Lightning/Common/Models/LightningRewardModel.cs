/*
 * Read-only reward at a position, with its Lightning reward type and the RewardModel it carries.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningRewardModel
    {
        public readonly int Position;
        public readonly LightningRewardType RewardType;
        public readonly RewardModel Reward;

        public LightningRewardModel(int position, LightningRewardType rewardType, RewardModel reward)
        {
            Position = position;
            RewardType = rewardType;
            Reward = reward;
        }
    }
}
