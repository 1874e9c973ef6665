/*
 * Bundles a mini-game result: the points won, the number of bingos collected, and the tiers it
 * touched, each with its own completed milestones and final progress.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailMiniGameModel
    {
        public readonly int WonPoints;
        public readonly int CollectedBingosCount;

        public readonly IReadOnlyList<PlainTrailMiniGameAffectedTierModel> AffectedTiers;

        public PlainTrailMiniGameModel(
            int wonPoints,
            int collectedBingosCount,
            IReadOnlyList<PlainTrailMiniGameAffectedTierModel> affectedTiers
        )
        {
            WonPoints = wonPoints;
            AffectedTiers = affectedTiers;
            CollectedBingosCount = collectedBingosCount;
        }
    }
}
