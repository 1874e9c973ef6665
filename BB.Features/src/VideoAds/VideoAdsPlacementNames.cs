/*
 * Placement name constants for the boost store and the boost-ran-out popup.
 */
namespace BB.Features.VideoAds
{
    public static class VideoAdsPlacementNames
    {
        public const string BoostStore = "boost_store";
        public const string BoostRanOutPopup = "daub_alert_popup";
    }
}
