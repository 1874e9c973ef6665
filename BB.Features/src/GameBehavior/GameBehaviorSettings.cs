/*
 * Reads once, at construction, whether the safe pause behavior is enabled, from a boolean dynamic
 * config key.
 */
using DynamicConfig;

namespace BB.Features.GameBehavior
{
    public class GameBehaviorSettings
    {
        public bool GamePauseSafeBehaviorEnabled { get; }

        public GameBehaviorSettings(IDynamicConfig dynamicConfig)
        {
            GamePauseSafeBehaviorEnabled = dynamicConfig.Get<bool>("game:game_pause_safe_behavior_enabled");
        }
    }
}
