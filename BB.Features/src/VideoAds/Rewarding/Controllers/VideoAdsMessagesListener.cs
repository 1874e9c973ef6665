/*
 * Feature messages listener for video ads. It reports the "VideoAds" id and whether
 * IVideoAdsSettings has the feature enabled. It relays availability changes as FeatureFlagChanged.
 * Subscribe starts the aggregator recording both rewarding topics, so the controllers and the
 * historical-messages command can replay them later.
 */
using System;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.IxtalorMessaging;
using BB.Utils;
using Core.Utils;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Controllers
{
    public class VideoAdsMessagesListener : IFeatureMessagesListener
    {
        private readonly IVideoAdsSettings _videoAdsSettings;

        private readonly IIxtalorMessagingHistoricalMessagesAggregator _messagesAggregator;

        /// <summary>
        /// Initialized with an empty delegate, so raising it with no subscribers is harmless.
        /// </summary>
        public event Action<string> FeatureFlagChanged = delegate { };

        public VideoAdsMessagesListener(IVideoAdsSettings videoAdsSettings,
                                        IIxtalorMessagingHistoricalMessagesAggregator messagesAggregator)
        {
            _videoAdsSettings = videoAdsSettings;
            _messagesAggregator = messagesAggregator;

            // Every settings availability change is forwarded with this listener's FeatureId. The
            // handler is never detached in this class.
            _videoAdsSettings.FeatureAvailabilityChanged += () => FeatureFlagChanged(FeatureId);
        }

        public string FeatureId => "VideoAds";

        public bool IsFeatureActive => _videoAdsSettings.FeatureEnabled;

        public IDisposable Subscribe()
        {
            // Both recording handles are appended onto a NullDisposable start, and the combined
            // disposable is returned.
            IDisposable disposable = Disposable.NullDisposable;

            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<VideoAdsRewardingFailedDto>("infra_video_ads_reward_failed"));
            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<VideoAdsRewardingSucceedDto>("infra_video_ads_reward_success"));

            return disposable;
        }
    }
}
