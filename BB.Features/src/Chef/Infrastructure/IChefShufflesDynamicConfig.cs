/*
 * Read-only retry settings for shuffle requests: an enabled flag, an interval in milliseconds, and
 * error reporting on retry.
 */
namespace BB.Features.Chef.Infrastructure;

internal interface IChefShufflesDynamicConfig
{
    bool RequestRetryEnabled { get; }
    int RequestRetryIntervalMs { get; }
    bool ReportErrorsOnRetry { get; }
}
