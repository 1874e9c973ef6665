/*
 * Holds one list of rewards to show for a grand milestone; the summary model keeps a list of these
 * groups.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailSummaryGrandMilestoneRewardsModel
    {
        public readonly IReadOnlyList<RewardModel> ShowingRewards;

        public PlainTrailSummaryGrandMilestoneRewardsModel(
            IReadOnlyList<RewardModel> showingRewards
        )
        {
            ShowingRewards = showingRewards;
        }
    }
}
