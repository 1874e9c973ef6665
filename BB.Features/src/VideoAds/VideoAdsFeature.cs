/*
 * Creates loggers whose tags carry the feature prefix, so tag "Facade" gives "VideoAds.Facade".
 */
using XLog;

using Logger = XLog.Logger;

namespace BB.Features.VideoAds
{
    internal static class VideoAdsFeature
    {
        public const string FeaturePrefix = "VideoAds";

        public static Logger GetLogger(string tag)
        {
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}");
        }
    }
}
