/*
 * Store variant of the rewarding controller. It keeps all of the base's subscription and
 * conversion logic. Once the ad is shown, it passes the reward on as a bubbling
 * VideoAdsRewardReceivedEvent. The base has already added the reward to the rewards repository by
 * then, so event handlers see a reward that is already stored. The constructor takes its
 * dependencies in a different order than the base and only forwards them.
 */
using BB.Features.ErrorHandling;
using BB.Features.Rewards;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.Features.VideoAds.Rewarding.Models;
using BB.IxtalorMessaging;
using EventStream;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Controllers
{
    internal class VideoAdsRewardingStoreController : VideoAdsRewardingControllerBase
    {
        public VideoAdsRewardingStoreController(IIxtalorMessagingHistoricalMessagesAggregator ixtalorMessagingAggregator,
                                                ISilentErrorHandler silentErrorHandler,
                                                IVideoAdsSettings videoAdsSettings,
                                                IVideoAdsRewardingConverter videoAdsRewardingConverter,
                                                IEventStream eventStream,
                                                IRewardsRepository rewardsRepository,
                                                IVideoAdsStateHolder videoAdsStateHolder) : base(silentErrorHandler,
                                                                                                 videoAdsSettings,
                                                                                                 videoAdsRewardingConverter,
                                                                                                 eventStream,
                                                                                                 ixtalorMessagingAggregator,
                                                                                                 rewardsRepository,
                                                                                                 videoAdsStateHolder)
        { }

        /// <summary>
        /// Reached only after the state holder wait, and only while the controller is still alive.
        /// </summary>
        protected override void ProcessReward(VideoAdsRewardModel videoAdsReward)
        {
            DispatchBubblingEvent(new VideoAdsRewardReceivedEvent(videoAdsReward));
        }
    }
}
