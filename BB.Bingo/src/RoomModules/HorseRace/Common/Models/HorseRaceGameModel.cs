/*
 * Immutable snapshot of a horse race update. It holds the old and current progress and tier maps,
 * the completed milestones and the minigame move count.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.Common.Models
{
    internal class HorseRaceGameModel
    {
        public readonly HorseRaceProgressModel ProgressCurrent;
        public readonly HorseRaceProgressModel ProgressOld;
        public readonly IReadOnlyDictionary<int, HorseRaceTierModel> TiersCurrent;
        public readonly IReadOnlyDictionary<int, HorseRaceTierModel> TiersOld;
        public readonly IReadOnlyList<HorseRaceCompletedMilestoneModel> CompletedMilestones;
        public readonly int MinigameMoves;

        public HorseRaceGameModel(
            HorseRaceProgressModel progressCurrent,
            HorseRaceProgressModel progressOld,
            IReadOnlyDictionary<int, HorseRaceTierModel> tiersCurrent,
            IReadOnlyDictionary<int, HorseRaceTierModel> tiersOld,
            IReadOnlyList<HorseRaceCompletedMilestoneModel> completedMilestones,
            int minigameMoves)
        {
            ProgressCurrent = progressCurrent;
            ProgressOld = progressOld;
            TiersCurrent = tiersCurrent;
            TiersOld = tiersOld;
            CompletedMilestones = completedMilestones;
            MinigameMoves = minigameMoves;
        }

        /// <summary>
        /// Any positive move count requires a minigame; a count of zero or below means none.
        /// </summary>
        public bool IsMiniGameRequired => MinigameMoves > 0;
        /// <summary>
        /// Compares tier numbers only: old tier 2 and current tier 3 give true. Both progress
        /// models must be non-null.
        /// </summary>
        public bool IsTierChanged => ProgressOld.Tier != ProgressCurrent.Tier;
    }
}
