/*
 * Reads the duel results retry settings from dynamic config once, at construction, so later config
 * changes are not picked up. The defaults are no error reporting on retry, 10 retries and a 400 ms
 * delay.
 */
using DynamicConfig;
using BB.Utils;

namespace BB.Features.Pvp.Duel
{
    internal class PvpDynamicConfig : IPvpDynamicConfig
    {
        public PvpDynamicConfig(IDynamicConfig dynamicConfig)
        {
            ReportErrorsOnProcessDuelResultsRetry = dynamicConfig.GetOrDefault("pvp:report_errors_on_process_duel_results_retry", false);
            ProcessDuelResultsRetryCount = dynamicConfig.GetOrDefault("pvp:process_duel_results_retry_count", 10);
            ProcessDuelResultsRetryDelayMs = dynamicConfig.GetOrDefault("pvp:process_duel_results_retry_delay_ms", 400);
        }

        public bool ReportErrorsOnProcessDuelResultsRetry { get; }

        public int ProcessDuelResultsRetryCount { get; }

        public int ProcessDuelResultsRetryDelayMs { get; }
    }
}
