/*
 * Pairs a tier number with its reward list in one readonly object. The list reference is stored as
 * passed, with no copy and no null check.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    /// <summary>
    /// Grand rewards of one tier, shown in the summary.
    /// </summary>
    internal class WomenSoccerSummaryGrandMilestoneRewardsModel
    {
        public readonly int TierNumber;
        public readonly IReadOnlyList<RewardModel> ShowingRewards;

        public WomenSoccerSummaryGrandMilestoneRewardsModel(int tierNumber, IReadOnlyList<RewardModel> showingRewards)
        {
            TierNumber = tierNumber;
            ShowingRewards = showingRewards;
        }
    }
}
