/*
 * Reads the "pvp:fake_round_enabled" flag from dynamic config once, defaulting to false.
 */
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Pvp.Duel
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PvpDuelDynamicConfig : IPvpDuelDynamicConfig
    {
        public PvpDuelDynamicConfig(IDynamicConfig dynamicConfig)
        {
            IsFakeRoundEnabled = dynamicConfig.GetOrDefault("pvp:fake_round_enabled", false);
        }

        public bool IsFakeRoundEnabled { get; }
    }
}
