/*
 * Holds the feature's name prefix and scope name and builds loggers under that prefix, e.g. tag
 * "Rules" gives a logger named "BlitzyFortune.Rules".
 */
using XLog;

namespace BB.Features.BlitzyFortune
{
    internal static class BlitzyFortuneFeature
    {
        public const string FeaturePrefix = nameof(BlitzyFortune);
        public const string Scope = FeaturePrefix + ".Scope";

        public static Logger GetLogger(string tag) => LogManager.Default.GetLogger(FeaturePrefix + "." + tag);
    }
}
