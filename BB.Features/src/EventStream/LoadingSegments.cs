/*
 * Segment name constants. Because they are const, their values are compiled into each caller, so
 * changing one requires rebuilding the callers.
 */
namespace BB.Features.EventStream
{
    public static class LoadingSegments
    {
        public const string LoadingMonitoring = "loading_monitoring";
        public const string FeaturesLoadingMonitoring = "features_loading_monitoring";
        public const string Ftue = "ftue";
        public const string FrameRateMonitoring = "framerate_monitoring";
    }
}
