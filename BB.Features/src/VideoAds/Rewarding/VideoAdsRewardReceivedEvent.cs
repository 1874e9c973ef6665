/*
 * Controller event carrying a converted video ad reward. VideoAdsRewardingStoreController
 * dispatches it as a bubbling event once the ad is shown.
 */
using BB.Controllers;
using BB.Features.VideoAds.Rewarding.Models;

#nullable enable
namespace BB.Features.VideoAds.Rewarding
{
    internal class VideoAdsRewardReceivedEvent : IEvent
    {
        public readonly VideoAdsRewardModel VideoAdsReward;

        public VideoAdsRewardReceivedEvent(VideoAdsRewardModel videoAdsReward)
        {
            VideoAdsReward = videoAdsReward;
        }
    }
}
