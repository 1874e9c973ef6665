/*
 * For each reward the base controller passes to ProcessReward, shows a collect reward popup inside
 * a child of the base ViewContext, waits for it to finish, then claims the reward. The constructor
 * hands most of its dependencies straight to the base and keeps only the popup command and the
 * rewards manager. ProcessReward also relies on the StopToken the base provides.
 */
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Rewards;
using BB.Features.VideoAds.CollectRewardAnimation.Commands;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.Features.VideoAds.Rewarding.Models;
using BB.IxtalorMessaging;
using EventStream;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Controllers
{
    /// <summary>
    /// Shows the collect reward popup for a granted reward and claims it once the popup finishes.
    /// </summary>
    internal class VideoAdsRewardingDeepLinkController : VideoAdsRewardingControllerBase
    {
        /// <summary>
        /// Runs the collect reward popup; ProcessReward awaits it before claiming, so the reward is
        /// claimed only after the popup completes.
        /// </summary>
        private readonly IShowVideoAdsCollectRewardPopupCommand _videoAdsCollectRewardPopupCommand;
        
        private readonly IRewardsManager _rewardsManager;

        /// <summary>
        /// Of these arguments, only the popup command and the rewards manager are stored here; the
        /// rest go to the base constructor.
        /// </summary>
        public VideoAdsRewardingDeepLinkController(IIxtalorMessagingHistoricalMessagesAggregator ixtalorMessagingAggregator,
                                                   ISilentErrorHandler silentErrorHandler,
                                                   IVideoAdsSettings videoAdsSettings,
                                                   IVideoAdsRewardingConverter videoAdsRewardingConverter,
                                                   IEventStream eventStream,
                                                   IShowVideoAdsCollectRewardPopupCommand videoAdsCollectRewardPopupCommand,
                                                   IRewardsManager rewardsManager,
                                                   IRewardsRepository rewardsRepository,
                                                   IVideoAdsStateHolder videoAdsStateHolder) : base(silentErrorHandler,
                                                                                                    videoAdsSettings,
                                                                                                    videoAdsRewardingConverter,
                                                                                                    eventStream,
                                                                                                    ixtalorMessagingAggregator,
                                                                                                    rewardsRepository,
                                                                                                    videoAdsStateHolder)
        {
            _videoAdsCollectRewardPopupCommand = videoAdsCollectRewardPopupCommand;
            _rewardsManager = rewardsManager;
        }

        /// <summary>
        /// Claiming comes only after the popup has completed, and the child view context is
        /// disposed before the claim, so the popup is torn down first.
        /// </summary>
        protected override async void ProcessReward(VideoAdsRewardModel videoAdsReward)
        {
            // The child context is scoped to the popup, so the using block disposes it before the
            // claim below runs.
            using (IViewContext videoAdsRewardingViewContext = ViewContext.CreateChild())
            {
                // The base StopToken is passed so the popup can be stopped; if this awaited call
                // throws, the claim below is not reached.
                await _videoAdsCollectRewardPopupCommand.ExecuteAsync(videoAdsReward.Reward, videoAdsRewardingViewContext, StopToken);
            }

            // Wraps the single reward in a one-element array, since ClaimRewards is given a
            // collection.
            _rewardsManager.ClaimRewards(new[] { videoAdsReward.Reward });
        }
    }
}
