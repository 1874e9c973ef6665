/*
 * Copies the device metrics settings out of ApplicationSettings once, in the constructor, into
 * get-only properties. It is registered as a single instance, so values written to the settings
 * later do not reach an instance that already exists.
 */
using BB.Features.Settings;

namespace BB.Features.DeviceTypeMetrics
{
    public class DeviceTypeMetricsCachedSettings
    {
        public DeviceTypeMetricsCachedSettings(ApplicationSettings applicationSettings)
        {
            // When the setting has no value or is null, every property keeps its default. Enabled
            // is then false and every count and factor is zero, so each Collect method and
            // ExecuteAsync of the collector do nothing.
            if (applicationSettings.DeviceTypeMetricsSettings.HasValue &&
                applicationSettings.DeviceTypeMetricsSettings.Value != null)
            {
                var deviceTypeSettings = applicationSettings.DeviceTypeMetricsSettings.Value;
                Enabled = deviceTypeSettings.Enabled;
                MeasurementsCount = deviceTypeSettings.MeasurementsCount;
                ResourcesNormalizeFactor = deviceTypeSettings.ResourcesNormalizeFactor;
                ScopeNormalizeFactor = deviceTypeSettings.ScopeNormalizeFactor;
                SectionsNormalizeFactor = deviceTypeSettings.SectionsNormalizeFactor;
                StaticDataNormalizeFactor = deviceTypeSettings.StaticDataNormalizeFactor;
                HighDeviceMaximumTime = deviceTypeSettings.HighDeviceMaximumTime;
                MediumDeviceMaximumTime = deviceTypeSettings.MediumDeviceMaximumTime;
            }
        }
        
        public bool Enabled { get; }
        public int MeasurementsCount { get; }
        public float ResourcesNormalizeFactor { get; }
        public float ScopeNormalizeFactor { get; }
        public float SectionsNormalizeFactor { get; }
        public float StaticDataNormalizeFactor { get; }
        public float HighDeviceMaximumTime { get; }
        public float MediumDeviceMaximumTime { get; }
    }
}
