/*
 * Duel statistics counters: duels played, duels won and best streak.
 */
namespace BB.Features.Pvp.Duel.Communication.Dtos
{
    public class PvpUserStatisticDto
    {
        public int duelsPlayed;
        public int duelsWon;
        public int bestStreak;
    }
}
