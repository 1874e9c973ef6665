/*
 * Readonly PRS tier, status text and indicator text, built by PrsDetailsConverter and read by
 * PrsStatusViewFactory; values are kept exactly as received, nulls included.
 */
using BB.Features.OneReward;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model
{
    internal class PrsDetailsModel
    {
        public readonly OneRewardTier TierStatus;
        public readonly string StatusText;
        public readonly string IndicatorText;

        public PrsDetailsModel(OneRewardTier tierStatus, string statusText, string indicatorText)
        {
            TierStatus = tierStatus;
            StatusText = statusText;
            IndicatorText = indicatorText;
        }
    }
}
