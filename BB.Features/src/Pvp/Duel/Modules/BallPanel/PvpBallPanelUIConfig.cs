/*
 * UI tuning values for the ball panel; Default sets one second between balls in fast mode and a
 * five-second end-round threshold.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelUiConfig {
        public static readonly PvpBallPanelUiConfig Default = new PvpBallPanelUiConfig {
            TimeBetweenBallsDuringFastModeMs = 1000,
            EndRoundIndicationThresholdSec = 5
        };

        public int TimeBetweenBallsDuringFastModeMs;
        public int EndRoundIndicationThresholdSec;
    }
}
