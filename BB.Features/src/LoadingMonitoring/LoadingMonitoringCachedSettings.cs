/*
 * Copies loading monitoring options once, at construction, from the LoadingMonitoringSettings
 * entry in application settings. If that entry has no value or is null, every property keeps its
 * default: false flags, zero thresholds and null arrays.
 */
using BB.Features.Settings;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringCachedSettings : ILoadingMonitoringSettings
    {
        /// <summary>
        /// Enabled has a setter and can be changed later; the other properties are fixed once the
        /// constructor ends.
        /// </summary>
        public bool Enabled  { get; set; }
        public bool SendSeparateLoadingEvents { get; }
        public bool SendTotalReport { get; }
        public int TotalReportThresholdMs  { get; }
        public string[] MonitoredResponsesDeserialization { get; }
        public string[] MonitoredControllers { get; }
        public string[] MonitoredTaskGraphs { get; }
        public int TaskNodeThresholdMs { get; }
        public string[] SeparateLoadingEventsCategories { get; }

        public LoadingMonitoringCachedSettings(ApplicationSettings applicationSettings)
        {
            // Both HasValue and a non-null Value are required, since the stored value itself may
            // be null.
            if (applicationSettings.LoadingMonitoringSettings.HasValue &&
                applicationSettings.LoadingMonitoringSettings.Value != null)
            {
                Enabled = applicationSettings.LoadingMonitoringSettings.Value.Enabled;
                SendSeparateLoadingEvents = applicationSettings.LoadingMonitoringSettings.Value.SendSeparateLoadingEvents;
                SendTotalReport = applicationSettings.LoadingMonitoringSettings.Value.SendTotalReport;
                TotalReportThresholdMs = applicationSettings.LoadingMonitoringSettings.Value.TotalReportThresholdMs;
                MonitoredResponsesDeserialization = applicationSettings.LoadingMonitoringSettings.Value.MonitoredResponsesDeserialization;
                MonitoredControllers = applicationSettings.LoadingMonitoringSettings.Value.MonitoredControllers;
                MonitoredTaskGraphs = applicationSettings.LoadingMonitoringSettings.Value.MonitoredTaskGraphs;
                TaskNodeThresholdMs = applicationSettings.LoadingMonitoringSettings.Value.TaskNodeThresholdMs;
                SeparateLoadingEventsCategories = applicationSettings.LoadingMonitoringSettings.Value.SeparateLoadingEventsCategories;
            }
        }
    }
}
