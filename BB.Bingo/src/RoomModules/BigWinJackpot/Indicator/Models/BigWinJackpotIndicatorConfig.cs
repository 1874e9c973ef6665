/*
 * Timing and layout tuning for the jackpot indicator, with a shared Default instance. Only the
 * Default reference is readonly. Its fields are public and writable, so changing one affects every
 * holder of that shared object.
 */
namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models
{
    internal class BigWinJackpotIndicatorConfig
    {
        public int FlipDurationMs;
        public int FlipBackDurationMs;
        public int UsernameLengthLimit;
        public int RollBackTimeMs;
        public int StopSpinDelayMs;
        public int ReelsRollBackDelayMs;
        public float ReelsDelta;
        public float ReelsRollBackLastDigitAnimationRate;
        
        public static readonly BigWinJackpotIndicatorConfig Default = new BigWinJackpotIndicatorConfig
        {
            FlipDurationMs = 5000,
            FlipBackDurationMs = 3000,
            UsernameLengthLimit = 15,
            RollBackTimeMs = 1200,
            StopSpinDelayMs = 700,
            ReelsRollBackDelayMs = 90,
            ReelsDelta = 0.1f,
            ReelsRollBackLastDigitAnimationRate = 1f
        };
    }
}
