/*
 * Records two kinds of historical messages, reward failed and reward succeeded, through the
 * aggregator while the controller is started and the video ads feature is enabled. A change in
 * feature availability stops recording and starts it again, so recording follows the current
 * enabled flag. Stopping unsubscribes from the availability event before it ends recording.
 */
using BB.Controllers;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;

namespace BB.Features.VideoAds.Rewarding.Controllers
{
    internal class VideoAdsHistoricalMessagesController : ControllerBase
    {
        private readonly IVideoAdsSettings _videoAdsSettings;

        private readonly IIxtalorMessagingHistoricalMessagesAggregator _messagesAggregator;
        private System.IDisposable _messagesSubscription;

        public override bool HasFastInitialization => true;

        public VideoAdsHistoricalMessagesController(IVideoAdsSettings videoAdsSettings, IIxtalorMessagingHistoricalMessagesAggregator messagesAggregator)
        {
            _videoAdsSettings = videoAdsSettings;
            _messagesAggregator = messagesAggregator;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Recording starts before subscribing to the availability event.
            StartRecordingVideoAdsMessages();
            _videoAdsSettings.FeatureAvailabilityChanged += OnFeatureAvailabilityChanged;
        }

        protected override void OnStop()
        {
            _videoAdsSettings.FeatureAvailabilityChanged -= OnFeatureAvailabilityChanged;
            StopRecordingVideoAdsMessages();
        }

        protected override void OnDispose()
        {
        }

        private void OnFeatureAvailabilityChanged()
        {
            // Stopping first means the old subscription is disposed before a new one is made. If
            // the feature is now disabled, the start call returns early and recording stays
            // stopped.
            StopRecordingVideoAdsMessages();
            StartRecordingVideoAdsMessages();
        }

        private void StartRecordingVideoAdsMessages()
        {
            if (!_videoAdsSettings.FeatureEnabled)
            {
                return;
            }

            // Starting from NullDisposable and appending each recording gives one disposable that
            // ends both recordings together.
            System.IDisposable messagesSubscription = Disposable.NullDisposable;
            messagesSubscription = messagesSubscription.Append(_messagesAggregator.StartRecordingMessages<VideoAdsRewardingFailedDto>("infra_video_ads_reward_failed"));
            messagesSubscription = messagesSubscription.Append(_messagesAggregator.StartRecordingMessages<VideoAdsRewardingSucceedDto>("infra_video_ads_reward_success"));

            _messagesSubscription = messagesSubscription;
        }

        private void StopRecordingVideoAdsMessages()
        {
            // Tolerates a null field, which is the case when recording was never started because
            // the feature was disabled.
            _messagesSubscription.DisposeIfNotNull();
        }
    }
}
