/*
 * Decides whether the resource map can be served from the local cache or must be requested from
 * the configuration provider. InitializeAsync uses the cached map only when launching from cache
 * is enabled, CanSkipUpdate passes all its checks, and the cached map is valid with a non-empty
 * version; otherwise it falls through to a fresh request.
 */
using System.Threading.Tasks;
using BB.Features.LaunchFromCache;
using BB.Features.Settings;
using BB.Features.Resources.Remote.Cache;
using XLog;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceConfigurationInitializer : IRemoteResourceConfigurationInitializer
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceConfigurationInitializer));

        private readonly IRemoteResourceConfigurationProvider _configurationProvider;
        private readonly IRemoteResourceMapStatsProvider _resourceMapStatsProvider;
        private readonly IRemoteResourceMapCache _mapCache;
        private readonly ApplicationSettings _applicationSettings;
        private readonly ILaunchFromCacheSettings _settings;

        public RemoteResourceConfigurationInitializer(
            IRemoteResourceConfigurationProvider configurationProvider,
            IRemoteResourceMapStatsProvider resourceMapStatsProvider,
            IRemoteResourceMapCache mapCache,
            ApplicationSettings applicationSettings,
            ILaunchFromCacheSettings settings)
        {
            _configurationProvider = configurationProvider;
            _resourceMapStatsProvider = resourceMapStatsProvider;
            _mapCache = mapCache;
            _applicationSettings = applicationSettings;
            _settings = settings;
        }

        public Task<GetRemoteResourceMapResult> InitializeAsync()
        {
            if (_settings.RemoteAssetsMapFromCacheEnabled && CanSkipUpdate())
            {
                var cachedResourceMap = _mapCache.Map;
                if (cachedResourceMap.IsValid() && !string.IsNullOrEmpty(_mapCache.Version))
                {
                    // A completed task built on the spot; false reports that the map was not
                    // updated.
                    return Task.FromResult(new GetRemoteResourceMapResult(cachedResourceMap, false));
                }
                Log.Info("cached map is invalid.");
            }
            // Reached when the cache path is disabled, an update is required, or the cached map or
            // its version is unusable.
            return _configurationProvider.GetRemoteResourceMapAsync(null);
        }

        /// <summary>
        /// Every check has to pass to skip the update: not a preview user, no errors since the last
        /// map update, a map already downloaded for this version, and a recent enough last update.
        /// </summary>
        private bool CanSkipUpdate()
        {
            if (_applicationSettings.IsPreviewLastUser.Value)
            {
                Log.Info("Force check for preview user.");
                return false;
            }

            if (_resourceMapStatsProvider.DidErrorsOccur())
            {
                Log.Info("Have errors since last resource map update.");
                return false;
            }

            // If cached map was invalid overall eventually assets will be invalidated somewhere further.
            if (!_applicationSettings.ResourceMapDownloadedForVersion.Value)
            {
                Log.Info("Force check for first version launch.");
                return false;
            }

            // Compares UtcNow with the stored last-update time. Example: with a threshold of 3600
            // seconds, an update 7200 seconds ago forces a fetch, while exactly 3600 seconds still
            // allows skipping.
            var lastResourceMapUpdateTimeOffset = System.DateTime.UtcNow - _resourceMapStatsProvider.GetLastUpdateTime();
            if (lastResourceMapUpdateTimeOffset.TotalSeconds > _settings.RemoteAssetsMapUpdateThresholdSeconds)
            {
                // The format prints days, hours, minutes and seconds, for example "01:02:03:04".
                Log.Info("Time from last update do not meet threshold. Time is " + lastResourceMapUpdateTimeOffset.ToString("dd\\:hh\\:mm\\:ss") + " (dd:hh:mm:ss).");
                return false;
            }

            Log.Info("Can skip resource map update.");
            return true;
        }
    }
}
