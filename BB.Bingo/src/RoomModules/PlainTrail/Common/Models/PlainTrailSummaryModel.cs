/*
 * Gathers what a trail summary needs: the bingo count, the milestone rewards to show, one
 * grand-reward group per entry, and the rewards to dispatch. Each list is passed in on its own.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailSummaryModel
    {
        public readonly int BingosCount;
        public readonly IReadOnlyList<RewardModel> ShowingMilestonesRewards;
        public readonly IReadOnlyList<PlainTrailSummaryGrandMilestoneRewardsModel> GrandMilestoneRewardsModels;
        /// <summary>
        /// This list is kept apart from the lists that are shown, so the rewards displayed and the
        /// rewards dispatched can differ.
        /// </summary>
        public readonly IReadOnlyList<RewardModel> RewardsToDispatch;

        public PlainTrailSummaryModel(
            int bingosCount,
            IReadOnlyList<RewardModel> showingMilestonesRewards,
            IReadOnlyList<PlainTrailSummaryGrandMilestoneRewardsModel> grandMilestoneRewardsModels,
            IReadOnlyList<RewardModel> rewardsToDispatch
        )
        {
            BingosCount = bingosCount;
            ShowingMilestonesRewards = showingMilestonesRewards;
            GrandMilestoneRewardsModels = grandMilestoneRewardsModels;
            RewardsToDispatch = rewardsToDispatch;
        }
    }
}
