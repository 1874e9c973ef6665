/*
 * Records the current tier and milestone ids together with the full tier list; the ids are stored
 * as given and not checked against the list.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerProgressModel
    {
        public readonly int TierId;
        public readonly int MilestoneId;
        public readonly IReadOnlyList<WomenSoccerTierModel> Tiers;

        public WomenSoccerProgressModel(int tier, int milestone, IReadOnlyList<WomenSoccerTierModel> tiers)
        {
            TierId = tier;
            MilestoneId = milestone;
            Tiers = tiers;
        }
    }
}
