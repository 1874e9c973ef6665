/*
 * Reads four launch-from-cache values from dynamic config in the constructor. Two flags say
 * whether the remote assets map and static data may be loaded from cache. Each also has an update
 * threshold in seconds. All properties are get-only, so a created instance keeps the values it
 * read.
 */
using DynamicConfig;

namespace BB.Features.LaunchFromCache
{
    public sealed class LaunchFromCacheSettings : ILaunchFromCacheSettings
    {
        public LaunchFromCacheSettings(IDynamicConfig dynamicConfig)
        {
            RemoteAssetsMapFromCacheEnabled = dynamicConfig.Get<bool>("launch_from_cache:remote_assets_map_from_cache_enabled");
            // Threshold in whole seconds. The stats monitors store last-update times as UTC ticks.
            RemoteAssetsMapUpdateThresholdSeconds = dynamicConfig.Get<int>("launch_from_cache:remote_assets_map_update_threshold_sec");
            StaticDataFromCacheEnabled = dynamicConfig.Get<bool>("launch_from_cache:static_data_from_cache_enabled");
            StaticDataUpdateThresholdSeconds = dynamicConfig.Get<int>("launch_from_cache:static_data_update_threshold_sec");
        }

        public bool RemoteAssetsMapFromCacheEnabled { get; }
        public int RemoteAssetsMapUpdateThresholdSeconds { get; }

        public bool StaticDataFromCacheEnabled { get; }
        public int StaticDataUpdateThresholdSeconds { get; }
    }
}
