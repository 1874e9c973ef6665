/*
 * Reads the ANR reporting options from dynamic config once, in the constructor; the properties are
 * get-only, so this instance never sees later config changes.
 */
using System;
using BB.Utils;
using DynamicConfig;

namespace BB.Features.ANRs.Settings
{
    internal class AnrReportingSettings : IAnrReportingSettings
    {
        /// <summary>
        /// Used when "anr_reporting:time_to_wait_ms" is absent; StoredAnrReportingSettings keeps
        /// the same default.
        /// </summary>
        private const int DefaultTimeToWaitMs = 4000;
        private const int DefaultMaxSymbolsCount = 5000;
        
        public AnrReportingSettings(IDynamicConfig dynamicConfig)
        {
            // Every flag falls back to false, so the feature stays off unless config turns it on.
            IsEnabled = dynamicConfig.GetOrDefault<bool>("anr_reporting:enabled", false);
            UseDaemonThread = dynamicConfig.GetOrDefault<bool>("anr_reporting:use_daemon_thread", false);
            ShouldReportFromBackgroundThread = dynamicConfig.GetOrDefault<bool>("anr_reporting:should_report_from_background_thread", false);
            // Config holds milliseconds, so 2500 becomes a 2.5 s TimeSpan, and a missing key gives
            // 4 s.
            TimeToWait = TimeSpan.FromMilliseconds(dynamicConfig.GetOrDefault<int>("anr_reporting:time_to_wait_ms", DefaultTimeToWaitMs));
            ShouldReportClientLogsSeparately = dynamicConfig.GetOrDefault<bool>("anr_reporting:should_report_client_logs_separately", false);
            ShouldAttachClientLogsToAnr = dynamicConfig.GetOrDefault<bool>("anr_reporting:should_attach_client_logs_to_anr", false);
            AttachedClientLogsMaxSymbolsCount = dynamicConfig.GetOrDefault<int>("anr_reporting:attached_client_logs_max_symbols_count", DefaultMaxSymbolsCount);
        }

        public bool IsEnabled { get; }

        public bool UseDaemonThread { get; }

        public TimeSpan TimeToWait { get; }

        public bool ShouldReportFromBackgroundThread { get; }
        
        public bool ShouldReportClientLogsSeparately { get; }
        
        public bool ShouldAttachClientLogsToAnr { get; }
        
        public int AttachedClientLogsMaxSymbolsCount { get; }
    }
}
