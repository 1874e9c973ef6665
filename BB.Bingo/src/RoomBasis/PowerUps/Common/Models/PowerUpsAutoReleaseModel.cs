/*
 * Immutable auto-release settings for power-ups: whether auto-release is enabled, the switcher's
 * interactivity and starting state, and tooltip limits and timings.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class PowerUpsAutoReleaseModel
    {
        /// <summary>
        /// Shared all-false, all-zero instance that PowerUpsDataConverter returns when the
        /// auto-release block is absent.
        /// </summary>
        public static readonly PowerUpsAutoReleaseModel Empty =
            new PowerUpsAutoReleaseModel(false, false, false, false, 0, 0, 0);
        
        public readonly bool IsEnabled;
        public readonly bool IsSwitcherInteractive;
        public readonly bool IsSwitcherTurnedOn;
        public readonly bool IsTooltipEnabled;
        /// <summary>
        /// The three tooltip ints are passed through unchanged from the DTO; their names give
        /// milliseconds for delay and duration and a per-session count for the limit.
        /// </summary>
        public readonly int TooltipSessionLimit;
        public readonly int TooltipDelayMs;
        public readonly int TooltipDurationMs;

        public PowerUpsAutoReleaseModel(
            bool isEnabled,
            bool isSwitcherInteractive, 
            bool isSwitcherTurnedOn, 
            bool isTooltipEnabled,
            int tooltipSessionLimit,
            int tooltipDelayMs,
            int tooltipDurationMs)
        {
            IsEnabled = isEnabled;
            IsSwitcherInteractive = isSwitcherInteractive;
            IsSwitcherTurnedOn = isSwitcherTurnedOn;
            IsTooltipEnabled = isTooltipEnabled;
            TooltipSessionLimit = tooltipSessionLimit;
            TooltipDelayMs = tooltipDelayMs;
            TooltipDurationMs = tooltipDurationMs;
        }
    }
}
