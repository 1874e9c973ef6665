/*
 * Reads crash-reporting options from dynamic configuration once, at construction. Later changes to
 * the configuration are not picked up.
 */
using DynamicConfig;

namespace BB.Crashes
{
    public sealed class CrashReportingSettings : ICrashReportingSettings
    {
        public CrashReportingSettings(IDynamicConfig dynamicConfig)
        {
            ServiceUrl = dynamicConfig.Get<string>("crash_reporting:service_url");
            // HandleUnmanagedCrashes stays false when the key is absent; the other three values
            // come from Get with no fallback here.
            if (dynamicConfig.TryGet("crash_reporting:handle_unmanaged_crashes", out bool handleUnmanagedCrashes))
            {
                HandleUnmanagedCrashes = handleUnmanagedCrashes;
            }

            SendRetryCount = dynamicConfig.Get<int>("crash_reporting:send_retry_count");
            ReportToEventStreamSetting = dynamicConfig.Get<bool>("crash_reporting:report_to_event_stream");
        }

        public string ServiceUrl { get; }

        public bool HandleUnmanagedCrashes { get; }

        public int SendRetryCount { get; }
        
        public bool ReportToEventStreamSetting { get; }
    }
}
