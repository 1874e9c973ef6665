/*
 * Immutable round state holding the current and previous round bar and tier side by side; the path
 * resolver picks tier-specific minigame views by TierOld.
 */
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateRoundModel
    {
        public readonly RoundBarModel RoundBar;
        public readonly RoundBarModel RoundBarOld;
        public readonly int TierCurrent;
        public readonly int TierOld;

        public PirateRoundModel(RoundBarModel roundBar, RoundBarModel roundBarOld, int tierCurrent, int tierOld)
        {
            RoundBar = roundBar;
            RoundBarOld = roundBarOld;
            TierCurrent = tierCurrent;
            TierOld = tierOld;
        }
    }
}
