/*
 * Holds the outcome of a select: the picked reward, the rewards that were not picked, and the
 * processed rewards, in readonly fields set once by the constructor.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.ChooseYourReward.Common
{
    internal class ChooseYourRewardSelectModel
    {
        public readonly RewardModel ChosenReward;
        public readonly RewardModel[] UnchosenRewards;
        public readonly RewardModel[] ProcessedRewards;

        public ChooseYourRewardSelectModel( RewardModel chosenReward, RewardModel[] unchosenRewards, RewardModel[] processedRewards)
        {
            ChosenReward = chosenReward;
            UnchosenRewards = unchosenRewards;
            ProcessedRewards = processedRewards;
        }
    }
}
