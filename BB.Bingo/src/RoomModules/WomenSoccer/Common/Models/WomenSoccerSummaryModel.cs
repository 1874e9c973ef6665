/*
 * Round summary data: the bingo count and boost flag are fixed, while the three reward lists start
 * empty and are filled afterwards. The list references are readonly, but their contents remain
 * mutable.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerSummaryModel
    {
        public readonly int BingosCount;

        public readonly bool IsBoostActive;

        public readonly List<RewardModel> ShowingMilestonesRewards;

        public readonly List<WomenSoccerSummaryGrandMilestoneRewardsModel> GrandMilestoneRewardsModels;

        public readonly List<RewardModel> RewardsToDispatch;

        /// <summary>
        /// Each instance creates its own new lists, so adding rewards to one summary never affects
        /// another.
        /// </summary>
        public WomenSoccerSummaryModel(int bingosCount, bool isBoostActive)
        {
            BingosCount = bingosCount;
            IsBoostActive = isBoostActive;
            ShowingMilestonesRewards = new List<RewardModel>();
            GrandMilestoneRewardsModels = new List<WomenSoccerSummaryGrandMilestoneRewardsModel>();
            RewardsToDispatch = new List<RewardModel>();
        }
    }
}
