/*
 * Decides on each update whether to reuse cached static data or to fetch it through
 * IStaticDataProvider, then hands the chosen data to the collector. UpdateInternalAsync validates
 * storage and takes the cache only when a saved version exists, launch-from-cache is enabled and
 * CanSkipUpdate passes. Otherwise GetStaticDataAsync asks the provider using the stored
 * Last-Modified. An unchanged result reloads the cached data; a changed result is saved in the
 * background and used at once. The version repository is set before collection, and a cancelled
 * token stops the update before the collector sees anything.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Model;
using BB.Features.LaunchFromCache;
using BB.Utils;
using Core.Utils;
using JetBrains.Annotations;
using XLog;

namespace BB.Features.StaticDataCache
{
    /// <summary>
    /// Static data HTTP loader.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class StaticDataFacade : IStaticDataFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StaticDataFacade));
        
        private readonly IStaticDataStorageFacade _staticDataStorageFacade;
        private readonly IStaticDataCollector _collector;
        private readonly AmbientContext _ambientContext;
        private readonly IStaticDataStatsProvider _staticDataStatsProvider;
        private readonly IStaticDataObserver _staticDataObserver;
        private readonly Settings.ApplicationSettings _applicationSettings;
        private readonly ILaunchFromCacheSettings _settings;
        private readonly IStaticDataVersionRepository _versionRepository;
        private readonly IStaticDataProvider _staticDataProvider;

        public StaticDataFacade(IStaticDataStorageFacade staticDataStorageFacade, 
                                IStaticDataCollector collector,
                                AmbientContext ambientContext, 
                                IStaticDataStatsProvider staticDataStatsProvider, 
                                IStaticDataObserver staticDataObserver,
                                Settings.ApplicationSettings applicationSettings, 
                                ILaunchFromCacheSettings settings,
                                IStaticDataVersionRepository versionRepository,
                                IStaticDataProvider staticDataProvider)
        {
            _staticDataStorageFacade = staticDataStorageFacade;
            _collector = collector;
            _ambientContext = ambientContext;
            _staticDataStatsProvider = staticDataStatsProvider;
            _staticDataObserver = staticDataObserver;
            _applicationSettings = applicationSettings;
            _settings = settings;
            _versionRepository = versionRepository;
            _staticDataProvider = staticDataProvider;
        }

        public  async Task UpdateAsync(CancellationToken token)
        {
            Log.Info("Static Data is updating...");
            
            // The internal update runs through TaskUtils.Run with the same token. The closing log
            // line is written only after that awaited work finishes.
            await TaskUtils.Run(() => UpdateInternalAsync(token), token);

            Log.Info("Static Data is updated.");
        }

        private async Task UpdateInternalAsync(CancellationToken token)
        {
            _staticDataStorageFacade.ValidateData();
            
            string savedVersion;
            StaticDataDto dto;
            
            // LoadVersion is always called, and its result is also used by the fetch branch, where
            // it may be empty. The && conditions short-circuit, so CanSkipUpdate and its log lines
            // run only when a version exists and caching is enabled. For example, an empty saved
            // version goes straight to a fetch.
            if (!(savedVersion = _staticDataStorageFacade.LoadVersion()).IsNullOrEmpty()
                && _settings.StaticDataFromCacheEnabled
                && CanSkipUpdate())
            {
                dto = _staticDataStorageFacade.LoadData();
                _versionRepository.Version = savedVersion;
            }
            else
            {
                var (loadedDto, localVersion) = await GetStaticDataAsync(savedVersion, token);
                dto = loadedDto;
                // After a cancelled fetch this is an empty string, and it is stored before the
                // cancellation check below.
                _versionRepository.Version = localVersion;
            }
            
            // The version repository has already been updated by this point, but a cancelled
            // update never reaches the collector.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            CollectStaticData(dto);
        }
        
        private async Task<(StaticDataDto, string)> GetStaticDataAsync(string savedVersion, CancellationToken token)
        {
            using (StopwatchHelper.Profile("Static Data getting", msg => Log.Trace(msg)))
            {
                // The provider receives both the saved version and the stored Last-Modified. The
                // CDN provider decides by Last-Modified, and the game server provider decides by
                // version.
                StaticDataProviderResult staticDataResult = await _staticDataProvider.GetAsync(savedVersion, _staticDataStorageFacade.LoadLastModified(), token);
                if (token.IsCancellationRequested)
                {
                    // An empty dto and an empty version are placeholders. UpdateInternalAsync
                    // checks the same token and returns before collecting them.
                    return (new StaticDataDto(), string.Empty);
                }
                
                // When there are no changes, the existing cache is confirmed. The observer is
                // notified, and the saved data and version are kept.
                if (!staticDataResult.HasChanges)
                {
                    _staticDataObserver.OnVersionVerified();
                    return (_staticDataStorageFacade.LoadData(), savedVersion);
                }
                
                StaticDataResponse staticDataResponse = staticDataResult.Response;
                
                // The save is not awaited, and exceptions inside it are only kept from being
                // unobserved. The caller can therefore collect the new data before it is
                // persisted. OnUpdated fires only after SaveData returns without throwing.
                TaskUtils.Run(() =>
                {
                    _staticDataStorageFacade.SaveData(staticDataResponse, staticDataResult.PlainResponse, staticDataResult.LastModified);
                    _staticDataObserver.OnUpdated();
                }).AvoidUnobserved();
                
                // The source is marked as updated only on this branch; the cached and not-modified
                // paths leave it as it is.
                _ambientContext.SetStaticDataSource("source-updated");
                return (staticDataResponse.payload, staticDataResponse.version);
            }
        }

        /// <summary>
        /// Passes each section of the dto to the matching collector overload. Related sections go
        /// in one call, such as cities with their config and map sequence, or milestones with their
        /// order.
        /// </summary>
        private void CollectStaticData(StaticDataDto dto)
        {
            using (StopwatchHelper.Profile("Static Data collection", msg => Log.Trace(msg)))
            {
                _collector.Collect(dto.achievements, dto.city_achievements);
                _collector.Collect(dto.language);
                _collector.Collect(dto.boost_type);
                _collector.Collect(dto.cities, dto.city_config, dto.map_cities_sequence);
                _collector.Collect(dto.milestones, dto.milestones_order);
                _collector.Collect(dto.collections);
                _collector.Collect(dto.daubers);
                _collector.Collect(dto.powerups);
                _collector.Collect(dto.frames);
                _collector.Collect(dto.countries);
                _collector.Collect(dto.levels);
                _collector.Collect(dto.smilies);
                _collector.Collect(dto.local_mobile_notifications);
                _collector.Collect(dto.map_sections);
                _collector.Collect(dto.config);
                _collector.Collect(dto.slots);
            }
        }

        /// <summary>
        /// The checks run in order, and the first one that fails forces a fetch: a preview user,
        /// errors since the last update, data not yet verified for this application version, and
        /// the last update being too old.
        /// </summary>
        private bool CanSkipUpdate()
        {
            if (_applicationSettings.IsPreviewLastUser.Value)
            {
                Log.Info("Check Skip. Force check for preview user.");
                return false;
            }
            
            if (_staticDataStatsProvider.DidErrorsOccur())
            {
                Log.Info("Check Skip. Have errors since last update.");
                return false;
            }

            if (!_applicationSettings.StaticDataVerifiedForVersion.Value)
            {
                Log.Info("Check Skip. Force check for first version launch.");
                return false;
            }
            
            TimeSpan timeSpan = DateTime.UtcNow - _staticDataStatsProvider.GetLastUpdateTime();

            // The comparison is strict, so an age exactly equal to the threshold can still skip.
            // For example, with a threshold of 3600 and a last update 7200 seconds ago, 7200 >
            // 3600, so a fetch is forced.
            if (timeSpan.TotalSeconds > _settings.StaticDataUpdateThresholdSeconds)
            {
                Log.Info($"Check Skip. Time from last update do not meet threshold. Time is {timeSpan.ToString(@"dd\:hh\:mm\:ss")} (dd:hh:mm:ss).");
                return false;
            }
            
            Log.Info("Can skip static data update.");
            return true;
        }
    }
}
