/*
 * Hands out loggers in the Payments category whose names start with the feature prefix.
 */
using BB.Logging;
using XLog;

namespace BB.Features.Payments
{
    public static class PaymentsFeature
    {
        /// <summary>
        /// nameof on a qualified namespace yields only its last part, "Payments", so the tag "Flow"
        /// gives "Payments.Flow".
        /// </summary>
        public const string FeaturePrefix = nameof(BB.Features.Payments);

        public static Logger GetLogger(string tag)
        {
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}", LogCategory.Payments);
        }
    }
}
