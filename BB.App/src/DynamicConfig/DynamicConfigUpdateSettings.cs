/*
 * Holds whether periodic config updating is enabled and its interval, read from the
 * "dynamic_config_update:enabled" and "dynamic_config_update:polling_interval_seconds" keys of the
 * live config. The values are read at construction and again whenever the event aggregator reports
 * a config update. Updated is raised only when one of the two values changed, so listeners restart
 * only on real changes.
 */
using System;
using BB.DynamicConfig;

namespace BB.App.DynamicConfig
{
    public sealed class DynamicConfigUpdateSettings : IDynamicConfigUpdateSettings, IDisposable
    {
        private readonly IUpdatableDynamicConfig _dynamicConfig;
        private readonly DynamicConfigEventAggregator _dynamicConfigEventAggregator;

        /// <summary>
        /// Starts with an empty handler so Updated() can be invoked without a null check even when
        /// there are no subscribers.
        /// </summary>
        public event Action Updated = () => { };

        public DynamicConfigUpdateSettings(IUpdatableDynamicConfig dynamicConfig, DynamicConfigEventAggregator dynamicConfigEventAggregator)
        {
            _dynamicConfig = dynamicConfig;
            _dynamicConfigEventAggregator = dynamicConfigEventAggregator;
            dynamicConfigEventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);

            var isEnabled = _dynamicConfig.Get<bool>("dynamic_config_update:enabled");
            var pollingIntervalSeconds = _dynamicConfig.Get<int>("dynamic_config_update:polling_interval_seconds");
            UpdateSettings(isEnabled, pollingIntervalSeconds);
        }

        public bool IsEnabled { get; private set; }
        public int PollingIntervalSeconds { get; private set; }

        public void Dispose()
        {
            _dynamicConfigEventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
        }

        private void OnDynamicConfigUpdated(global::DynamicConfig.IDynamicConfig updatedDynamicConfig)
        {
            // Reads the injected live config rather than the event argument;
            // UpdatableDynamicConfig assigns the new config before raising the event, so both hold
            // the same data.
            var isEnabled = _dynamicConfig.Get<bool>("dynamic_config_update:enabled");
            var pollingIntervalSeconds = _dynamicConfig.Get<int>("dynamic_config_update:polling_interval_seconds");
            if (IsEnabled != isEnabled || PollingIntervalSeconds != pollingIntervalSeconds)
            {
                UpdateSettings(isEnabled, pollingIntervalSeconds);
                Updated();
            }
        }

        private void UpdateSettings(bool isEnabled, int pollingIntervalSeconds)
        {
            IsEnabled = isEnabled;
            PollingIntervalSeconds = pollingIntervalSeconds;
        }
    }
}
