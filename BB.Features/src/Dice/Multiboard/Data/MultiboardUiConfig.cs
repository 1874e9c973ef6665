/*
 * Holds the multiboard minigame's UI timings in milliseconds and its out-of-dice tooltip switch,
 * on top of the common minigame UI config.
 */
using BB.Features.Dice.Common.Data;

namespace BB.Features.Dice.Multiboard.Data
{
    public class MultiboardUiConfig : MinigameUiConfig
    {
        /// <summary>
        /// A single static instance built by an object initializer, setting the three fields
        /// declared below together with inherited ones.
        /// </summary>
        public static MultiboardUiConfig Default = new MultiboardUiConfig()
        {
            PointsMeterFillDurationMs = 400,
            PointsMeterDelayMs = 300,
            SideMissionUpdateDurationMs = 100,
            UpdateProgressDurationMs = 100,
            MeepleJumpDurationMs = 333,
            MeepleJumpFastDurationMs = 132,
            ShowOutOfDiceTooltip = true,
            CreditsIncreaseDurationMs = 500,
            DelayBeforeCreditsIncreaseMs = 3083
        };

        public int UpdateProgressDurationMs;
        public int CreditsIncreaseDurationMs;
        public int DelayBeforeCreditsIncreaseMs;
    }
}
