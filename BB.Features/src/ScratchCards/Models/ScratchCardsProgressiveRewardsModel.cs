/*
 * Pairs two reward lists, exposed as ViewRewards and Rewards. Both are stored as the references
 * passed in, with no checks.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.Models
{
    class ScratchCardsProgressiveRewardsModel
    {
        public readonly IReadOnlyList<RewardModel> ViewRewards;
        public readonly IReadOnlyList<RewardModel> Rewards;


        public ScratchCardsProgressiveRewardsModel(IReadOnlyList<RewardModel> viewRewards, IReadOnlyList<RewardModel> rewards)
        {
            ViewRewards = viewRewards;
            Rewards = rewards;
        }
    }
}
