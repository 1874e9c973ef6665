/*
 * Pairs a display name with the RewardModel a piggy promotion grants.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Models.Piggy
{
    public class PiggyPromoRewardModel
    {
        public readonly string Name;
        public readonly RewardModel Reward;

        public PiggyPromoRewardModel(string name, RewardModel reward)
        {
            Name = name;
            Reward = reward;
        }
    }
}
