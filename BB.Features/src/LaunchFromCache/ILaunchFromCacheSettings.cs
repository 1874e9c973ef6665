/*
 * Cache-launch flags and update thresholds, in seconds, for the remote assets map and for static
 * data.
 */
namespace BB.Features.LaunchFromCache
{
    public interface ILaunchFromCacheSettings
    {
        bool RemoteAssetsMapFromCacheEnabled { get; }
        int RemoteAssetsMapUpdateThresholdSeconds { get; }
        bool StaticDataFromCacheEnabled { get; }
        int StaticDataUpdateThresholdSeconds { get; }
    }
}
