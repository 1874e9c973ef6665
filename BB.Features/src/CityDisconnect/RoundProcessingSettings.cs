/*
 * Reads from the dynamic config key game:new_round_processing_enabled, once at construction,
 * whether new round processing is enabled; the property keeps that value afterwards.
 */
using DynamicConfig;

namespace BB.Features.CityDisconnect
{
    public class RoundProcessingSettings : IRoundProcessingSettings
    {
        public RoundProcessingSettings(IDynamicConfig dynamicConfig)
        {
            NewRoundProcessingEnabled = dynamicConfig.Get<bool>("game:new_round_processing_enabled");
        }

        public bool NewRoundProcessingEnabled { get; }
    }
}
