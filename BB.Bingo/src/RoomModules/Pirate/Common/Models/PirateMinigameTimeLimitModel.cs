/*
 * Immutable minigame time limits in milliseconds: one before the first pick and one between
 * successive picks.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateMinigameTimeLimitModel
    {
        public readonly int BeforePicksMs;
        public readonly int BetweenPicksMs;

        public PirateMinigameTimeLimitModel(int beforePicksMs, int betweenPicksMs)
        {
            BeforePicksMs = beforePicksMs;
            BetweenPicksMs = betweenPicksMs;
        }
    }
}
