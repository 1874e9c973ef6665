/*
 * Exposes the settings for retrying duel result processing: the retry count, the delay between
 * retries in milliseconds, and whether each retry reports errors.
 */
namespace BB.Features.Pvp.Duel
{

    internal interface IPvpDynamicConfig
    {
        bool ReportErrorsOnProcessDuelResultsRetry { get; }

        int ProcessDuelResultsRetryCount { get; }

        int ProcessDuelResultsRetryDelayMs { get; }
    }
}
