/*
 * Settings for sending logs: the service URL and the HTTP timeout.
 */
using System;

namespace BB.Logging
{
    public interface ICardsLogSenderSettings
    {
        string ServiceUrl { get; }
        TimeSpan HttpTimeout { get; }
    }
}
