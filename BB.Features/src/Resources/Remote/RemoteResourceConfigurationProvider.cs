/*
 * Supplies the remote resource map, reusing the cached copy when it is current and valid and
 * downloading a fresh one otherwise. If no version is passed, the current version is downloaded
 * first from the version file URI. That version is then checked against the cached version. When
 * no update is needed and the cached map is valid, the observer hears that the version was
 * verified, and the cached map comes back with the flag false. Otherwise the map is downloaded and
 * stored in the cache with its version, the observer hears of the update, and the result carries
 * true.
 */
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.LaunchFromCache;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using XLog;

namespace BB.Features.Resources.Remote
{
    internal class RemoteResourceConfigurationProvider : IRemoteResourceConfigurationProvider
    {
        private readonly IRemoteResourceUriResolver                 _uriResolver;
        private readonly IRemoteResourceMapCache                    _cache;
        private readonly IRemoteResourceConfigurationSettings       _configurationSettings;
        private readonly IErrorHandler                              _errorHandler;
        private readonly IRemoteResourceConfigurationDownloader     _remoteResourceConfigurationDownloader;
        private readonly IRemoteResourceMapObserver                 _resourceMapObserver;


        public RemoteResourceConfigurationProvider(
            IRemoteResourceUriResolver                      uriResolver,
            IRemoteResourceMapCache                         cache,
            IRemoteResourceConfigurationSettings            configurationSettings,
            IErrorHandler                                   errorHandler,
            IRemoteResourceConfigurationDownloader          remoteResourceConfigurationDownloader,
            IRemoteResourceMapObserver                      resourceMapObserver)
        {
            _uriResolver                            = uriResolver;
            _cache                                  = cache;
            _configurationSettings                  = configurationSettings;
            _errorHandler                           = errorHandler;
            _remoteResourceConfigurationDownloader  = remoteResourceConfigurationDownloader;
            _resourceMapObserver                    = resourceMapObserver;
        }




        /// <summary>
        /// Passing a version skips the version download; a null version always costs one network
        /// request before the cache check.
        /// </summary>
        public async Task<GetRemoteResourceMapResult> GetRemoteResourceMapAsync(string version = null)
        {
            if (version == null) {
                version = await _remoteResourceConfigurationDownloader.DownloadVersionAsync(_uriResolver.ResolveVersion(_configurationSettings.VersionFileName));
            }

            if (!RemoteResourceVersionUtils.IsUpdateRequired(_cache.Version, version)) {
                RemoteResourceMap map = _cache.Map;
                if (map.IsValid()) {
                    _resourceMapObserver.OnVersionVerified();
                    return new GetRemoteResourceMapResult(map, false);
                }

                // Clearing the cached version before downloading means that, should the map
                // download below throw, the invalid stored map is no longer recorded against a
                // version that the check treats as current.
                _cache.Version = null;
                _errorHandler.Handle(new ReportableError(15005, "Can't retrieve assets map from storage."));
            }

            // The map URI is resolved through the same ResolveVersion call as the version file,
            // only with MapFileName.
            var newConfiguration = await _remoteResourceConfigurationDownloader.DownloadMapAsync(_uriResolver.ResolveVersion(_configurationSettings.MapFileName));

            // The map is stored before the version, so the new version is recorded only once its
            // map is already in the cache.
            _cache.Map = newConfiguration;
            _cache.Version = version;

            _resourceMapObserver.OnMapUpdated();

            return new GetRemoteResourceMapResult(newConfiguration, true);
        }
    }
}
