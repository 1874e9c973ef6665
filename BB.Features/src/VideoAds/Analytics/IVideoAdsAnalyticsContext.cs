/*
 * Records when a video ad was last shown and last started preloading, and returns the time elapsed
 * since each.
 */
using System;

namespace BB.Features.VideoAds.Analytics
{
    public interface IVideoAdsAnalyticsContext
    {
        void SetLastTimeVideoShown(DateTime time);
        void SetLastTimeVideoStartedPreloading(DateTime time);
        TimeSpan GetTimeSinceLastShow();
        TimeSpan GetTimeSinceLastPreload();
    }
}
