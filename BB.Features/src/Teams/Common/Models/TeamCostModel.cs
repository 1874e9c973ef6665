/*
 * Immutable team price, with an optional old price that is shown next to it.
 */
namespace BB.Features.Teams.Common.Models
{
    public class TeamCostModel
    {
        public readonly int Cost;
        public readonly int? OldCost;
        /// <summary>
        /// Default costs zero and has no old price, so views leave the old price untouched.
        /// </summary>
        public static TeamCostModel Default = new TeamCostModel(0, null);

        public TeamCostModel(int cost, int? oldCost)
        {
            Cost = cost;
            OldCost = oldCost;
        }
    }
}
