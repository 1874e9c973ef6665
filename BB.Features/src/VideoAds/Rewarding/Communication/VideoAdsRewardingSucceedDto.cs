/*
 * Rewarding-success message payload: the ad view id plus its reward entries.
 */
#nullable enable
namespace BB.Features.VideoAds.Rewarding.Communication
{
    internal class VideoAdsRewardingSucceedDto
    {
#pragma warning disable
        public string viewId;

        public VideoAdsRewardingInfraRewardDto[] rewards;
#pragma warning restore
    }
}
