/*
 * Reads the error codes that need log sending from the dynamic config key once, at construction.
 */
using DynamicConfig;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    public class ErrorReporterSettings : IErrorReporterSettings
    {
        public ErrorReporterSettings(IDynamicConfig dynamicConfig)
        {
            ErrorsWithLogSending = dynamicConfig.GetArrayOf<int>("error_reporter:errors_with_log_sending");
        }

        public int[] ErrorsWithLogSending { get; }
    }
}
