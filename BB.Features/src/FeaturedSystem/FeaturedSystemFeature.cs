/*
 * Builds loggers named by the tag prefixed with "FeaturedSystem.", for example
 * "FeaturedSystem.FeaturedSystemQuery".
 */
using XLog;

namespace BB.Features.FeaturedSystem
{
    internal static class FeaturedSystemFeature
    {
        public const string FeaturePrefix = "FeaturedSystem";

        public static Logger GetLogger(string tag)
        {
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}");
        }
    }
}
