/*
 * Keeps the stored device metrics settings in step with dynamic config. On each update event it
 * builds a fresh settings model from the device_performance_metrics keys and writes it to
 * ApplicationSettings, where DeviceTypeMetricsCachedSettings reads it when constructed. It
 * subscribes in the constructor and unsubscribes in Dispose, so the handler stays attached between
 * those two calls.
 */
using DynamicConfig;
using BB.DynamicConfig;
using BB.Features.Composition.Infra;
using BB.Features.Settings;
using BB.Utils;

namespace BB.Features.DeviceTypeMetrics
{
    public sealed class DeviceTypeMetricsConfigCollector : IRootScopeInitializer
    {
        private readonly DynamicConfigEventAggregator _dynamicConfigEventAggregator;
        private readonly ApplicationSettings _applicationSettings;

        public DeviceTypeMetricsConfigCollector(DynamicConfigEventAggregator dynamicConfigEventAggregator, ApplicationSettings applicationSettings)
        {
            _dynamicConfigEventAggregator = dynamicConfigEventAggregator;
            _applicationSettings = applicationSettings;
            
            // Because the subscription happens here, only updates raised after this object is
            // constructed are handled by it.
            _dynamicConfigEventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);
        }
        
        public void Dispose()
        {            
            _dynamicConfigEventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
        }

        private void OnDynamicConfigUpdated(IDynamicConfig dynamicConfig)
        {
            // Each update replaces the whole model rather than changing fields of the old one.
            // Missing keys fall back to defaults: disabled, 3 measurements, and 1 for every factor
            // and both time thresholds. With both thresholds at 1, a score of 0.8 rates high and a
            // score of 2 rates low.
            _applicationSettings.DeviceTypeMetricsSettings.Value = new DeviceTypeMetricsSettingsModel
            {
                Enabled = dynamicConfig.GetOrDefault("device_performance_metrics:enabled", false),
                MeasurementsCount = dynamicConfig.GetOrDefault("device_performance_metrics:measurements_count", 3),
                ScopeNormalizeFactor = dynamicConfig.GetOrDefault("device_performance_metrics:scope_normalize_factor", 1f),
                SectionsNormalizeFactor = dynamicConfig.GetOrDefault("device_performance_metrics:sections_normalize_factor", 1f),
                StaticDataNormalizeFactor = dynamicConfig.GetOrDefault("device_performance_metrics:staticdata_normalize_factor", 1f),
                ResourcesNormalizeFactor = dynamicConfig.GetOrDefault("device_performance_metrics:resources_normalize_factor", 1f),
                HighDeviceMaximumTime = dynamicConfig.GetOrDefault("device_performance_metrics:high_device_maximum_time", 1f),
                MediumDeviceMaximumTime = dynamicConfig.GetOrDefault("device_performance_metrics:medium_device_maximum_time", 1f)
            };
        }
    }
}
