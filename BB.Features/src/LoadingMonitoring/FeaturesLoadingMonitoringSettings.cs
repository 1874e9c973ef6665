/*
 * Reads the feature loading monitoring options from dynamic config once, in the constructor, under
 * keys prefixed features_loading_monitoring; an existing instance does not pick up later config
 * changes.
 */
using DynamicConfig;

namespace BB.Features.LoadingMonitoring
{
    public class FeaturesLoadingMonitoringSettings : IFeaturesLoadingMonitoringSettings
    {
        /// <summary>
        /// Enabled is the only property with a setter, so it alone can be changed after
        /// construction.
        /// </summary>
        public bool Enabled  { get; set; }
        public bool SendSeparateLoadingEvents { get; }
        public bool SendTotalReport { get; }
        public string[] SeparateLoadingEventsCategories { get; }
        public string[] IgnoredControllers { get; }
        /// <summary>
        /// Both feature reporters drop operations shorter than this many milliseconds.
        /// </summary>
        public int OperationThresholdMs { get; }

        public FeaturesLoadingMonitoringSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("features_loading_monitoring:enabled");
            SendSeparateLoadingEvents = dynamicConfig.Get<bool>("features_loading_monitoring:send_separate_loading_events");
            SendTotalReport = dynamicConfig.Get<bool>("features_loading_monitoring:send_total_report");
            SeparateLoadingEventsCategories = dynamicConfig.GetArrayOf<string>("features_loading_monitoring:separate_loading_events_categories");
            IgnoredControllers = dynamicConfig.GetArrayOf<string>("features_loading_monitoring:ignored_controllers");
            OperationThresholdMs = dynamicConfig.Get<int>("features_loading_monitoring:operation_threshold_ms");
        }
    }
}
