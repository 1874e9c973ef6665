/*
 * The four settings are read once, in the constructor, and kept in get-only properties, so a
 * config change reaches only instances created afterwards. The drop detector uses the interval and
 * the drop percent; the creation info repository uses the two counts.
 */
using DynamicConfig;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Reads the monitoring settings from the "framerate_monitoring" section of the dynamic config.
    /// </summary>
    public class FrameRateMonitoringSettings : IFrameRateMonitoringSettings
    {
        public FrameRateMonitoringSettings(IDynamicConfig dynamicConfig)
        {
            DetectionIntervalMs = dynamicConfig.Get<int>("framerate_monitoring:detection_interval_ms");
            // A whole percent, such as 20 for a 20% drop; the detector divides it by 100.
            DropRatePercent = dynamicConfig.Get<float>("framerate_monitoring:drop_rate_percent");
            CreatedControllersInfoCount = dynamicConfig.Get<int>("framerate_monitoring:created_controllers_info_count");
            CreatedAssetsInfoCount = dynamicConfig.Get<int>("framerate_monitoring:created_assets_info_count");
        }

        public int DetectionIntervalMs { get; }

        public float DropRatePercent { get; }

        public int CreatedControllersInfoCount { get; }

        public int CreatedAssetsInfoCount { get; }
    }
}
