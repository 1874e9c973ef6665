/*
 * Remembers when a video ad was last shown and when one last started preloading, and reports the
 * time since each, measured against Time.Now.
 */
namespace BB.Features.VideoAds.Analytics
{
    using System;

    internal class VideoAdsAnalyticsContext : IVideoAdsAnalyticsContext
    {
        private DateTime _lastTimeVideoShown;
        private DateTime _lastTimeVideoStartedPreloading;

        public void SetLastTimeVideoShown(DateTime time)
        {
            _lastTimeVideoShown = time;
        }

        public void SetLastTimeVideoStartedPreloading(DateTime time)
        {
            _lastTimeVideoStartedPreloading = time;
        }

        public TimeSpan GetTimeSinceLastShow()
        {
            // An unset time (default DateTime) returns -1 seconds as a marker, so "never" can be
            // told apart from a real elapsed span. For example, before any show this returns
            // -00:00:01.
            if (_lastTimeVideoShown == default(DateTime))
            {
                return TimeSpan.FromSeconds(-1);
            }

            return Time.Now - _lastTimeVideoShown;
        }

        public TimeSpan GetTimeSinceLastPreload()
        {
            if (_lastTimeVideoStartedPreloading == default(DateTime))
            {
                return TimeSpan.FromSeconds(-1);
            }

            return Time.Now - _lastTimeVideoStartedPreloading;
        }
    }
}
