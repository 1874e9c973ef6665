/*
 * Mutable duel statistics for one user. Update overwrites all three counters from another
 * instance, so PvpDuelModel can refresh a user's numbers without replacing the object.
 */
using BB.Features.Pvp.Core.Communication.Models;

namespace BB.Features.Pvp.Core.Models
{
    internal class PvpUserStatisticModel
    {
        public PvpUserStatisticModel(int duelsPlayed, int duelsWon, int bestStreak)
        {
            DuelsPlayed = duelsPlayed;
            DuelsWon = duelsWon;
            BestStreak = bestStreak;
        }

        public int DuelsPlayed { get; private set; }
        public int DuelsWon { get; private set; }
        public int BestStreak { get; private set; }

        /// <summary>
        /// Values are replaced, not added. For example, 10 played updated with a dto showing 12
        /// played gives 12, not 22.
        /// </summary>
        public void Update(PvpUserStatisticModel dto)
        {
            DuelsPlayed = dto.DuelsPlayed;
            DuelsWon = dto.DuelsWon;
            BestStreak = dto.BestStreak;
        }
    }
}
