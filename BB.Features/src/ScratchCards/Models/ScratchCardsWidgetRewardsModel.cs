/*
 * Holds current and final reward lists in read-only fields. The lists are stored by reference, so
 * changes made through the original collections stay visible here.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
namespace BB.Features.ScratchCards.Models
{
    public class ScratchCardsWidgetRewardsModel
    {
        public readonly IReadOnlyList<RewardModel> CurrentRewards;
        public readonly IReadOnlyList<RewardModel> FinalRewards;

        public ScratchCardsWidgetRewardsModel(IReadOnlyList<RewardModel> currentRewards, IReadOnlyList<RewardModel> finalRewards)
        {
            CurrentRewards = currentRewards;
            FinalRewards = finalRewards;
        }
    }
}
