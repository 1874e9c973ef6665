/*
 * Reads whether round summary sharing is enabled from dynamic config once, at construction; this
 * instance does not see later changes to the value.
 */
using DynamicConfig;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    public class RoundSummarySettings : IRoundSummarySettings
    {
        public RoundSummarySettings(IDynamicConfig config)
        {
            SharingEnabled = config.Get<bool>("bingo_game:summary_sharing_enabled");
        }

        public bool SharingEnabled { get; }
    }
}
