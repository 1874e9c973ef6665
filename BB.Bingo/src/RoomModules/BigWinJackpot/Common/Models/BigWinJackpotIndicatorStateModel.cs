/*
 * Immutable indicator state for a single mode. The info model keys these by mode id, and the info
 * provider's TryGetIndicatorState looks them up by that key.
 */
namespace BB.Bingo.RoomModules.BigWinJackpot.Common.Models
{
    public class BigWinJackpotIndicatorStateModel
    {
        public readonly int ModeId;
        public readonly bool Active;
        public readonly bool Flipping;
        public readonly int TargetModeId;
        public readonly int MaxValue;

        public BigWinJackpotIndicatorStateModel(int modeId, bool active, bool flipping, int targetModeId, int maxValue)
        {
            ModeId = modeId;
            Active = active;
            Flipping = flipping;
            TargetModeId = targetModeId;
            MaxValue = maxValue;
        }
    }
}
