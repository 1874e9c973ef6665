/*
 * Reads every loading-monitoring option from dynamic config once, at construction. Later config
 * changes are not picked up by an existing instance. Consumers shown elsewhere treat a null
 * SeparateLoadingEventsCategories or MonitoredTaskGraphs as "no filter".
 */
using DynamicConfig;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringSettings : ILoadingMonitoringSettings
    {
        public LoadingMonitoringSettings(IDynamicConfig dynamicConfig)
        {
            // All keys share the "loading_monitoring:" prefix. Both thresholds are in
            // milliseconds.
            Enabled = dynamicConfig.Get<bool>("loading_monitoring:enabled");
            SendSeparateLoadingEvents = dynamicConfig.Get<bool>("loading_monitoring:send_separate_loading_events");
            SendTotalReport = dynamicConfig.Get<bool>("loading_monitoring:send_total_report");
            TotalReportThresholdMs = dynamicConfig.Get<int>("loading_monitoring:total_report_threshold_ms");
            MonitoredResponsesDeserialization = dynamicConfig.GetArrayOf<string>("loading_monitoring:monitored_responses_deserialization");
            MonitoredControllers = dynamicConfig.GetArrayOf<string>("loading_monitoring:monitored_controllers");
            MonitoredTaskGraphs = dynamicConfig.GetArrayOf<string>("loading_monitoring:monitored_task_graphs");
            TaskNodeThresholdMs = dynamicConfig.Get<int>("loading_monitoring:task_node_threshold_ms");
            SeparateLoadingEventsCategories = dynamicConfig.GetArrayOf<string>("loading_monitoring:separate_loading_events_categories");
        }

        /// <summary>
        /// Enabled is the only property with a setter; all the others are fixed after construction.
        /// </summary>
        public bool Enabled { get; set; }
        public bool SendSeparateLoadingEvents { get; }
        public bool SendTotalReport { get; }
        public int TotalReportThresholdMs { get; }
        public string[] MonitoredResponsesDeserialization { get; }
        public string[] MonitoredControllers { get; }
        public string[] MonitoredTaskGraphs { get; }
        public int TaskNodeThresholdMs { get; }
        public string[] SeparateLoadingEventsCategories { get; }
    }
}
