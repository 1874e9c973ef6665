/*
 * Configuration of one mission: its index, separate reward lists for the dashboard and the
 * minimap, and a board theme name, all fixed at construction.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class MissionConfigurationModel
    {
        public readonly int Index;
        public readonly IReadOnlyList<RewardModel> DashboardRewards;
        public readonly IReadOnlyList<RewardModel> MinimapRewards;
        public readonly string BoardTheme;

        /// <summary>
        /// The two reward lists are stored independently, and nothing requires them to match.
        /// </summary>
        public MissionConfigurationModel(int index, IReadOnlyList<RewardModel> dashboardRewards, IReadOnlyList<RewardModel> minimapRewards, string boardTheme)
        {
            this.Index = index;
            this.DashboardRewards = dashboardRewards;
            this.MinimapRewards = minimapRewards;
            this.BoardTheme = boardTheme;
        }
    }
}
