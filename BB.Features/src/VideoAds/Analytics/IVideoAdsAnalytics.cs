/*
 * Reports video ad clicks and playback starts per placement, and whether the ad UI could show,
 * with an optional reason defaulting to null.
 */
namespace BB.Features.VideoAds.Analytics
{
    public interface IVideoAdsAnalytics
    {
        void ReportWatchVideoAdsClicked(string placement);
        void ReportStartPlayingVideoAds(string placement);
        void SendShowVideoAdsUiAvailabilityInstrumentation(string placement, bool canShow, string reason = null);
    }
}
