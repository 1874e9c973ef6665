/*
 * Raises one parameterless event when historical rewarding messages need processing.
 */
using System;

namespace BB.Features.VideoAds.Rewarding
{
    public interface IVideoAdsRewardingRecoveryEventDispatcher
    {
        event Action HistoricalMessagesProcessingRequired;
    }
}
