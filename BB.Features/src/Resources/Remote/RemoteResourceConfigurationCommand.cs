/*
 * Runs the startup flow for remote resources: fetch the resource map with retry popups, then on a
 * background thread clean the downloads directory, turn the map into bundles and hand them to the
 * bundles initializer. ExecuteAsync records whether the map came from the network or the cache,
 * reports download statistics and the before and after map versions, and marks the configuration
 * as initialized only when both stages complete. The statistics are read from the initializer
 * after its Initialize call, so they describe this run.
 */
using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using Core.Utils;
using EventStream;
using RemoteResources;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceConfigurationCommand : IRemoteResourceConfigurationCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IRemoteResourceConfigurationInitializer _configurationInitializer;
        private readonly IRemoteResourceBundleGenerator _remoteResourceBundleGenerator;
        private readonly IRemoteResourceBundlesInitializer _remoteResourceBundlesInitializer;
        private readonly IEventStream _eventStream;
        private readonly AmbientContext _ambientContext;
        private readonly IRemoteResourceMapCache _mapCache;
        private readonly ICleanDownloadsDirectoryCommand _cleanDownloadsDirectoryCommand;
        private readonly IRemoteResourceConfigurationStatus _configurationStatus;

        public RemoteResourceConfigurationCommand(Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IRemoteResourceConfigurationInitializer configurationInitializer,
            IRemoteResourceBundleGenerator remoteResourceBundleGenerator,
            IRemoteResourceBundlesInitializer remoteResourceBundlesInitializer,
            IEventStream eventStream,
            AmbientContext ambientContext,
            IRemoteResourceMapCache mapCache,
            ICleanDownloadsDirectoryCommand cleanDownloadsDirectoryCommand,
            IRemoteResourceConfigurationStatus configurationStatus)
        {
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _configurationInitializer = configurationInitializer;
            _remoteResourceBundleGenerator = remoteResourceBundleGenerator;
            _remoteResourceBundlesInitializer = remoteResourceBundlesInitializer;
            _eventStream = eventStream;
            _ambientContext = ambientContext;
            _mapCache = mapCache;
            _cleanDownloadsDirectoryCommand = cleanDownloadsDirectoryCommand;
            _configurationStatus = configurationStatus;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The strategy retries with a connection-lost popup when there is no internet and with
            // an error popup on RemoteResourceException, both bound to the same view and token.
            var executionStrategy = _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                .ShowErrorPopupAndRetryIf<RemoteResourceException>(
                    15000, viewContext, token)
                .Build<GetRemoteResourceMapResult>();

            // Captured before the fetch so the version event can report the version before and
            // after this run.
            string initialMapVersion = _mapCache.Version;
            OperationResult<GetRemoteResourceMapResult> operation;
            using (StopwatchHelper.Profile("RemoteResourceMap getting"))
            {
                operation = await executionStrategy.ExecuteAsync(() => _configurationInitializer.InitializeAsync(), token);
            }

            // just in case ExecuteAsync will be changed to return an incomplete operation without a thrown exception - instead of exception being thrown
            if (operation.IsCompleted)
            {
                // Updated marks a map that came from the configuration provider rather than from
                // the local cache.
                _ambientContext.SetResourceMapSource(operation.Result.Updated ? "source-updated" : "source-cache");

                using (StopwatchHelper.Profile("RemoteResourceMap initialization"))
                {
                    // Initialization runs off the calling thread. Either the background attempt or
                    // the initializer itself may come back incomplete, for example when the token
                    // is cancelled.
                    var initResult = await Core.Utils.AsyncOps.TryOnBackgroundThread(() => InitializeRemoteResources(operation.Result.Map, token), token);
                    if (!initResult.IsCompleted || !initResult.Result.IsCompleted)
                    {
                        return;
                    }
                }

                // Statistics were just replaced by the Initialize call above. The events are sent
                // without awaiting their delivery.
                _eventStream.SendAsync(GeneratedEvents.REMOTE_ASSET_STATS(_remoteResourceBundlesInitializer.Statistics.CountOfDownloadedBundles,
                    _remoteResourceBundlesInitializer.Statistics.CountOfDownloadedPackages,
                    _remoteResourceBundlesInitializer.Statistics.TotalDownloadedAssetsInBytes));
                _eventStream.SendAsync(GeneratedEvents.MAP_VERSION_INITIAL(initialMapVersion, _mapCache.Version));
                // Only set after a completed fetch and initialization. A cancelled or failed
                // initialization returns before this line.
                _configurationStatus.Initialized = true;
            }
        }

        /// <summary>
        /// Order matters: the downloads directory is cleaned before bundles are generated and
        /// matched against cached files, and the token is passed only to the initializer.
        /// </summary>
        private IOperationResult InitializeRemoteResources(RemoteResourceMap map, CancellationToken cancellation)
        {
            _cleanDownloadsDirectoryCommand.Execute();
            RemoteResourceBundle<string, RemoteResourcePackage>[] bundles = _remoteResourceBundleGenerator.GenerateBundles(map);
            return _remoteResourceBundlesInitializer.Initialize(bundles, cancellation);
        }
    }
}
