/*
 * Writable store of crash reporting options. Every property has a setter, and unlike the read-only
 * settings it also keeps an installation id.
 */
namespace BB.Crashes
{
    public interface IStoredCrashReportingSettings
    {
        string EndpointUrl { get; set; }
        string InstallationId { get; set; }
        bool HandleUnmanagedCrashes { get; set; }
        int SendRetryCount { get; set; }
        bool ReportToEventStream { get; set; }
    }
}
