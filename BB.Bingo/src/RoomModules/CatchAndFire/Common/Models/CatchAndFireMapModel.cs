/*
 * Groups a map's levels with the extra rewards of each tier.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireMapModel
    {
        public readonly IReadOnlyList<CatchAndFireLevelModel> Levels;
        public readonly IReadOnlyList<CatchAndFireExtraRewardsModel> ExtraRewards;

        public CatchAndFireMapModel(IReadOnlyList<CatchAndFireLevelModel> levels, IReadOnlyList<CatchAndFireExtraRewardsModel> extraRewards)
        {
            Levels = levels;
            ExtraRewards = extraRewards;
        }

        /// <summary>
        /// Returns the first entry whose TierId matches, so duplicates resolve to the earliest one;
        /// returns null when no entry matches.
        /// </summary>
        public CatchAndFireExtraRewardsModel GetTierExtraRewards(int tierId)
        {
            return ExtraRewards.FirstOrDefault(r => r.TierId == tierId);
        }
    }
}
