/*
 * Reads the log service URL and an HTTP timeout in whole seconds from dynamic config once, at
 * construction, so later config changes do not reach this instance.
 */
using System;
using DynamicConfig;

namespace BB.Logging
{
    public class CardsLogSenderSettings : ICardsLogSenderSettings
    {
        public CardsLogSenderSettings(IDynamicConfig dynamicConfig)
        {
            ServiceUrl = dynamicConfig.Get<string>("error_reporter:log_service_url");
            HttpTimeout = TimeSpan.FromSeconds(dynamicConfig.Get<int>("error_reporter:log_http_timeout_in_seconds"));
        }

        public string ServiceUrl { get; }
        public TimeSpan HttpTimeout { get; }
    }
}
