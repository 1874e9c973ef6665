/*
 * Holds the same options as LoadingMonitoringSettings as public mutable fields, with no logic or
 * defaults.
 */
namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringSettingsModel
    {
        public bool Enabled;
        public bool SendSeparateLoadingEvents;
        public bool SendTotalReport;
        public int TotalReportThresholdMs;
        public string[] MonitoredResponsesDeserialization;
        public string[] MonitoredControllers;
        public string[] MonitoredTaskGraphs;
        public int TaskNodeThresholdMs;
        public string[] SeparateLoadingEventsCategories;
    }
}
