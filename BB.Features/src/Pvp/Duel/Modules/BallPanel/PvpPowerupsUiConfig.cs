/*
 * UI tuning for powerups; Default sets the freeze time after a powerup use to 2000 ms.
 */
namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpPowerupsUiConfig {
        public static readonly PvpPowerupsUiConfig Default = new PvpPowerupsUiConfig {
            PowerupUseFreezeTimeMs = 2000
        };

        public int PowerupUseFreezeTimeMs;
    }
}
