/*
 * Replays earlier recorded rewarding messages and handles them for one view context. Each success
 * message is converted, a VIDEO_AD_REWARD_RECEIVED event is sent, and the collect-reward animation
 * plays. Unconvertible success messages and every failure message go to the silent error handler
 * with a VideoAdsRewardingErrorContext. Unlike VideoAdsRewardingControllerBase, this command adds
 * nothing to a rewards repository.
 */
using System.Threading;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.VideoAds.CollectRewardAnimation.Commands;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.IxtalorMessaging;
using EventStream;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Commands
{
    internal class VideoAdsProcessHistoricalMessagesCommand : IVideoAdsProcessHistoricalMessagesCommand
    {
        private readonly IIxtalorMessagingHistoricalMessagesAggregator _aggregator;

        private readonly IShowVideoAdsCollectRewardPopupCommand _animationCommand;
        
        private readonly ISilentErrorHandler _silentErrorHandler;
        
        private readonly IVideoAdsRewardingConverter _videoAdsRewardingConverter;

        private readonly IEventStream _eventStream;

        public VideoAdsProcessHistoricalMessagesCommand(IIxtalorMessagingHistoricalMessagesAggregator aggregator,
                                                        IShowVideoAdsCollectRewardPopupCommand animationCommand,
                                                        ISilentErrorHandler silentErrorHandler,
                                                        IVideoAdsRewardingConverter videoAdsRewardingConverter,
                                                        IEventStream eventStream)
        {
            _aggregator = aggregator;
            _animationCommand = animationCommand;
            _silentErrorHandler = silentErrorHandler;
            _videoAdsRewardingConverter = videoAdsRewardingConverter;
            _eventStream = eventStream;
        }

        public void Process(IViewContext viewContext,
                            CancellationToken token)
        {
            // The topic strings match those VideoAdsMessagesListener records under. The callback
            // takes one DTO per call, so each replayed message is handled on its own.
            _aggregator.ReplayMessages<VideoAdsRewardingSucceedDto>("infra_video_ads_reward_success",
                (dtos) => OnVideoAdsRewardsReceived(dtos,
                    viewContext,
                    token));
            
            _aggregator.ReplayMessages<VideoAdsRewardingFailedDto>("infra_video_ads_reward_failed", OnVideoAdsRewardingFailed);
        }

        /// <summary>
        /// This is async void, so Process returns before any animation finishes. Nothing awaited
        /// here reports back to the caller.
        /// </summary>
        private async void OnVideoAdsRewardsReceived(VideoAdsRewardingSucceedDto dto, IViewContext viewContext, CancellationToken token)
        {
            // On failure nothing is sent or animated. Code 100812 is the same one the rewarding
            // controllers use for this case.
            if (!_videoAdsRewardingConverter.TryConvert(dto, out var videoAdsReward))
            {
                ReportError(100812, "Cannot convert received rewarding message.", dto.viewId);

                return;
            }

            // SendAsync is not awaited, so the animation starts without waiting for the event to
            // be delivered.
            _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_REWARD_RECEIVED(videoAdsReward.ViewId));

            // The token passed to Process is forwarded here and can cancel the animation.
            await _animationCommand.ExecuteAsync(videoAdsReward.Reward, viewContext, token);
        }

        /// <summary>
        /// Failure messages only produce an error report with code 100810; no other state changes.
        /// </summary>
        private void OnVideoAdsRewardingFailed(VideoAdsRewardingFailedDto dto)
        {
            ReportError(100810, "Received rewarding failure.", dto.viewId);
        }
        
        /// <summary>
        /// Wraps the code and message in a ReportableError whose context holds the view id, then
        /// hands it to the silent handler.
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
