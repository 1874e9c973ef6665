/*
 * Settings contract in which only Enabled can be set; the other members are read-only switches,
 * integer millisecond thresholds and name arrays.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface ILoadingMonitoringSettings
    {
        bool Enabled { get; set; }
        bool SendSeparateLoadingEvents { get; }
        bool SendTotalReport { get; }
        /// <summary>
        /// Shares its name and int type with the monitoring context's settable
        /// TotalReportThresholdMs.
        /// </summary>
        int TotalReportThresholdMs { get; }
        string[] MonitoredResponsesDeserialization { get; }
        string[] MonitoredControllers { get; }
        string[] MonitoredTaskGraphs { get; }
        int TaskNodeThresholdMs { get; }
        string[] SeparateLoadingEventsCategories { get; }
    }
}
