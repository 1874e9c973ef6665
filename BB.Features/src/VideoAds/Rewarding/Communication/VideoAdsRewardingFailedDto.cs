/*
 * Rewarding-failure message payload, holding only the failed view's id.
 */
#nullable enable
namespace BB.Features.VideoAds.Rewarding.Communication
{
    internal class VideoAdsRewardingFailedDto
    {
#pragma warning disable
        public string viewId;
#pragma warning restore
    }
}
