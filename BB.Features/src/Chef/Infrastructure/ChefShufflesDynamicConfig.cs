/*
 * Reads the shuffle request retry options from dynamic config once, at construction, and exposes
 * them as read-only values. Retry and error reporting on retry both fall back to true.
 */
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefShufflesDynamicConfig : IChefShufflesDynamicConfig
    {
        public ChefShufflesDynamicConfig(IDynamicConfig dynamicConfig)
        {
            RequestRetryEnabled = DynamicConfigExtensions.GetOrDefault(dynamicConfig, "chef:shuffles:request_retry_enabled", true);
            // The value is in milliseconds, so the fallback is a two-second wait between retries.
            RequestRetryIntervalMs = DynamicConfigExtensions.GetOrDefault(dynamicConfig, "chef:shuffles:request_retry_interval_ms", 2000);
            ReportErrorsOnRetry = DynamicConfigExtensions.GetOrDefault(dynamicConfig, "chef:shuffles:report_errors_on_retry", true);
        }

        public bool RequestRetryEnabled { get; }
        public int RequestRetryIntervalMs { get; }
        public bool ReportErrorsOnRetry { get; }
    }
}
