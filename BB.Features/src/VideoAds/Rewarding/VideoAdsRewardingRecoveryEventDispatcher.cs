/*
 * Raises HistoricalMessagesProcessingRequired after each check-updates response it processes, but
 * only while video ads are enabled. The response content itself is never read.
 */
using System;

using BB.Features.Communication.User.Model;

namespace BB.Features.VideoAds.Rewarding
{
    public class VideoAdsRewardingRecoveryEventDispatcher : IVideoAdsRewardingRecoveryEventDispatcher, BB.Features.Communication.ICheckUpdatesResponseProcessor
    {
        private readonly IVideoAdsSettings _videoAdsSettings;

        /// <summary>
        /// Starts with an empty handler, so it can be invoked without a null check even when
        /// nothing has subscribed.
        /// </summary>
        public event Action HistoricalMessagesProcessingRequired = () =>
        {
        };

        public VideoAdsRewardingRecoveryEventDispatcher(IVideoAdsSettings videoAdsSettings)
        {
            _videoAdsSettings = videoAdsSettings;
        }

        public void Process(CheckUpdatesResponse response)
        {
            if (_videoAdsSettings.FeatureEnabled)
            {
                HistoricalMessagesProcessingRequired();
            }
        }
    }
}
