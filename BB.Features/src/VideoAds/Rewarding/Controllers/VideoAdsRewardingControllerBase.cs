/*
 * Base controller that, while started and with the feature enabled, subscribes to both rewarding
 * topics. A success message is converted, its reward added to the rewards repository, and
 * VIDEO_AD_REWARD_RECEIVED sent. After the state holder reports the ad shown, the reward goes to
 * the subclass's ProcessReward if the controller is still alive. Failure messages and
 * unconvertible ones are only reported through the silent error handler. Subscriptions are created
 * in OnStart, rebuilt or dropped on each availability change, and released in OnStop.
 */
using System;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Rewards;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.Features.VideoAds.Rewarding.Models;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using BB.Utils;
using EventStream;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Controllers
{
    internal abstract class VideoAdsRewardingControllerBase : ControllerBase
    {
        private readonly IIxtalorMessagingHistoricalMessagesAggregator _ixtalorMessagingAggregator;

        private readonly ISilentErrorHandler _silentErrorHandler;

        private readonly IVideoAdsSettings _videoAdsSettings;

        private readonly IVideoAdsRewardingConverter _videoAdsRewardingConverter;

        private readonly IEventStream _eventStream;

        private readonly IRewardsRepository _rewardsRepository;

        private readonly IVideoAdsStateHolder _videoAdsStateHolder;

        /// <summary>
        /// Null means not subscribed. These null checks let ChangeSubscriptionsToVideoAdsMessages
        /// run repeatedly without subscribing twice.
        /// </summary>
        private IDisposable? _successfulRewardingSubscription;

        private IDisposable? _failedRewardingSubscription;

        public override bool HasFastInitialization => true;

        protected VideoAdsRewardingControllerBase(ISilentErrorHandler silentErrorHandler,
                                                  IVideoAdsSettings videoAdsSettings,
                                                  IVideoAdsRewardingConverter videoAdsRewardingConverter,
                                                  IEventStream eventStream,
                                                  IIxtalorMessagingHistoricalMessagesAggregator ixtalorMessagingAggregator,
                                                  IRewardsRepository rewardsRepository,
                                                  IVideoAdsStateHolder videoAdsStateHolder)
        {
            _silentErrorHandler = silentErrorHandler;
            _videoAdsSettings = videoAdsSettings;
            _videoAdsRewardingConverter = videoAdsRewardingConverter;
            _eventStream = eventStream;
            _ixtalorMessagingAggregator = ixtalorMessagingAggregator;
            _rewardsRepository = rewardsRepository;
            _videoAdsStateHolder = videoAdsStateHolder;
        }

        protected override void OnInitialize()
        { }

        protected override void OnStart()
        {
            // If the feature is already enabled, subscription happens right away. Later toggles
            // arrive through OnFeatureAvailabilityChanged.
            _videoAdsSettings.FeatureAvailabilityChanged += OnFeatureAvailabilityChanged;
            ChangeSubscriptionsToVideoAdsMessages();
        }

        protected override void OnStop()
        {
            // The handler is detached before unsubscribing, so a late availability change cannot
            // resubscribe a stopped controller.
            _videoAdsSettings.FeatureAvailabilityChanged -= OnFeatureAvailabilityChanged;
            UnsubscribeFromVideoAdsMessages();
        }

        protected override void OnDispose()
        { }

        protected abstract void ProcessReward(VideoAdsRewardModel videoAdsReward);

        private void OnFeatureAvailabilityChanged()
        {
            ChangeSubscriptionsToVideoAdsMessages();
        }

        private void UnsubscribeFromVideoAdsMessages()
        {
            // Fields go back to null so that a later enable creates fresh subscriptions.
            _successfulRewardingSubscription.DisposeIfNotNull();
            _successfulRewardingSubscription = null;
            _failedRewardingSubscription.DisposeIfNotNull();
            _failedRewardingSubscription = null;
        }

        private void ChangeSubscriptionsToVideoAdsMessages()
        {
            if (_videoAdsSettings.FeatureEnabled)
            {
                if (_successfulRewardingSubscription == null)
                {
                    // Uses the same topic strings under which VideoAdsMessagesListener records
                    // messages.
                    _successfulRewardingSubscription = _ixtalorMessagingAggregator.SubscribeWithReplay<VideoAdsRewardingSucceedDto>(
                        "infra_video_ads_reward_success",
                        OnVideoAdsRewardsReceived);
                }

                if (_failedRewardingSubscription == null)
                {
                    _failedRewardingSubscription = _ixtalorMessagingAggregator.SubscribeWithReplay<VideoAdsRewardingFailedDto>(
                        "infra_video_ads_reward_failed",
                        OnVideoAdsRewardingFailed);
                }
            }
            else
            {
                // Turning the feature off drops both subscriptions; turning it back on re-creates
                // them through the branch above.
                UnsubscribeFromVideoAdsMessages();
            }
        }

        /// <summary>
        /// The repository add and the event happen before the wait. The reward is therefore stored
        /// even if the controller stops before the ad is reported shown.
        /// </summary>
        private async void OnVideoAdsRewardsReceived(VideoAdsRewardingSucceedDto dto)
        {
            if (!_videoAdsRewardingConverter.TryConvert(dto, out VideoAdsRewardModel? videoAdsReward))
            {
                ReportError(100812, "Cannot convert received rewarding message.", dto.viewId);

                return;
            }

            _rewardsRepository.Add(videoAdsReward.Reward);

            _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_REWARD_RECEIVED(videoAdsReward.ViewId));

            // StopToken ties the wait to the controller's run. IsControllerAlive is checked
            // afterwards because the controller may have stopped while waiting.
            await _videoAdsStateHolder.WaitTillVideoAdIsShownAsync(StopToken);

            if (IsControllerAlive)
            {
                ProcessReward(videoAdsReward);
            }
        }

        private void OnVideoAdsRewardingFailed(VideoAdsRewardingFailedDto dto)
        {
            ReportError(100810, "Received rewarding failure.", dto.viewId);
        }

        /// <summary>
        /// Same codes and context as the historical-messages command: 100812 for unconvertible and
        /// 100810 for failed rewarding.
        /// </summary>
        private void ReportError(int errorCode, string errorMessage, string viewId)
        {
            ReportableError error = new(errorCode, errorMessage)
            {
                ErrorContext = new VideoAdsRewardingErrorContext(viewId)
            };

            _silentErrorHandler.Handle(error);
        }
    }
}
