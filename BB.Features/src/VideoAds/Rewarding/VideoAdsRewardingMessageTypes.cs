/*
 * Internal constants naming the message types of successful and failed video ads rewarding.
 */
namespace BB.Features.VideoAds.Rewarding
{
    internal static class VideoAdsRewardingMessageTypes
    {
        public const string SuccessfulRewardingMessageType = "infra_video_ads_reward_success";
        public const string FailedRewardingMessageType = "infra_video_ads_reward_failed";
    }
}
