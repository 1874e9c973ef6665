/*
 * Creates loggers named with the Store prefix, so tag Api gives the logger "Store.Api".
 */
using XLog;

namespace BB.Features.Store.Common
{
    static class StoreFeature
    {
        public const string FeaturePrefix = "Store";

        public static Logger GetLogger(string tag)
        {
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}");
        }
    }
}
