/*
 * Read-only crash reporting options: service URL, unmanaged-crash handling, send retry count and
 * event stream reporting.
 */
namespace BB.Crashes
{
    public interface ICrashReportingSettings
    {
        string ServiceUrl { get; }
        bool HandleUnmanagedCrashes { get; }
        int SendRetryCount { get; }
        bool ReportToEventStreamSetting { get; }
    }
}
