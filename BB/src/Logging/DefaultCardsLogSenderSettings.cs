/*
 * Supplies fixed log-sender settings: a constant service URL and a 30-second HTTP timeout, neither
 * of which is read from config.
 */
using System;

namespace BB.Logging
{
    public class DefaultCardsLogSenderSettings : ICardsLogSenderSettings
    {
        private const string DefaultServiceUrl = "https://logs.example/logs/collect";

        private readonly TimeSpan _defaultHttpTimeout = TimeSpan.FromSeconds(30);

        public string ServiceUrl => DefaultServiceUrl;
        public TimeSpan HttpTimeout => _defaultHttpTimeout;
    }
}
