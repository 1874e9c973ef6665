/*
 * Runs one update cycle of the remote resource map. It fetches the latest version, compares it
 * with the version last applied, and, when the latest is newer or a download is forced, downloads
 * the map. It then diffs the generated bundles against the stored ones and applies removals,
 * updates and additions. The diff and change processing run inside the logger wrapper's update
 * lock. Afterwards, updated bundles with registered content are queued for non-priority download,
 * and the map observer hears either that the version was verified or that the map was updated.
 * Dispose cancels a running cycle through a token linked with the caller's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.LaunchFromCache;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update.Comparison;
using EventStream;
using RemoteResources;

namespace BB.Features.Resources.Remote.Update
{
    /// <inheritdoc cref="IRemoteResourceUpdater"/>
    internal sealed class RemoteResourceUpdater : IRemoteResourceUpdater
    {
        #region Logging

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("RemoteResourceUpdater");

        #endregion

        #region Data

        private readonly IRemoteResourceBundleComparer _bundleComparer;
        private readonly IRemoteResourceBundleGenerator _bundleGenerator;
        private readonly IRemoteResourceChangeProcessor _changeProcessor;
        private readonly IRemoteResourceContentRegistrar _contentRegistrar;
        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        private readonly IRemoteResourceReportsRepository _remoteResourceReportsRepository;
        private readonly IRemoteResourceSilentConfigurationDownloader _configurationDownloader;
        private readonly IRemoteResourceUpdateLoggerWrapper _updateLoggerWrapper;
        private readonly IRemoteResourceUpdateSettings _settings;
        private readonly IErrorHandler _errorHandler;
        private readonly IEventStream _eventStream;
        private readonly IRemoteResourceMapObserver _resourceMapObserver;
        /// <summary>
        /// Holds the current bundles that the new map's bundles are compared against.
        /// </summary>
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly CancellationTokenSource _disposeTokenSource;
        private readonly CancellationToken _disposeToken;

        /// <summary>
        /// Starts from the cached map version and changes only at the end of a cycle that got a
        /// change set. A cycle that returns early keeps it, so the next poll retries the same
        /// version.
        /// </summary>
        private string _currentVersion;

        #endregion

        #region Ctor

        public RemoteResourceUpdater(
            IRemoteResourceBundleComparer bundleComparer,
            IRemoteResourceBundleGenerator bundleGenerator,
            IRemoteResourceChangeProcessor changeProcessor,
            IRemoteResourceContentRegistrar contentRegistrar,
            IRemoteResourceDownloadQueue downloadQueue,
            IRemoteResourceMapCache mapCache,
            IRemoteResourceReportsRepository remoteResourceReportsRepository,
            IRemoteResourceSilentConfigurationDownloader configurationDownloader,
            IRemoteResourceUpdateLoggerWrapper updateLoggerWrapper,
            IRemoteResourceUpdateSettings settings,
            IErrorHandler errorHandler,
            IEventStream eventStream,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IRemoteResourceMapObserver resourceMapObserver)
        {
            _bundleComparer = bundleComparer;
            _bundleGenerator = bundleGenerator;
            _changeProcessor = changeProcessor;
            _contentRegistrar = contentRegistrar;
            _downloadQueue = downloadQueue;
            _remoteResourceReportsRepository = remoteResourceReportsRepository;
            _configurationDownloader = configurationDownloader;
            _updateLoggerWrapper = updateLoggerWrapper;
            _settings = settings;
            _errorHandler = errorHandler;
            _eventStream = eventStream;
            _bundleRepository = bundleRepository;
            _resourceMapObserver = resourceMapObserver;
            _disposeTokenSource = new CancellationTokenSource();
            _disposeToken = _disposeTokenSource.Token;

            _currentVersion = mapCache.Version;
        }

        #endregion

        #region Interface

        /// <inheritdoc />
        public async Task UpdateResourcesAsync(CancellationToken cancellationToken)
        {
            // The setting is checked on every call, so a disabled updater contacts nothing and
            // reports no error.
            if (!_settings.UpdateEnabled) return;
            Log.Trace("Starting to update resources");

            // Either Dispose or the caller's token cancels the linked token used by every step
            // below.
            using (var updateTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                _disposeToken,
                cancellationToken))
            {
                try
                {
                    await UpdateResourcesInternalAsync(updateTokenSource.Token);
                }
                catch (Exception exception)
                {
                    // The error is reported and then rethrown; the polling loop catches it and
                    // tries again after the interval.
                    var reportableError = new ReportableError(15011,
                        "Unexpected error during remote resource update", exception);
                    _errorHandler.Handle(reportableError);
                    throw;
                }
            }

            Log.Trace("Finished resource update");
        }

        #endregion

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();
        }

        #endregion

        #region Implementation

        private async Task UpdateResourcesInternalAsync(CancellationToken cancellationToken)
        {
            var latestVersion = await _configurationDownloader.DownloadVersionAsync(cancellationToken);
            // A null version ends the cycle with no observer notification.
            if (latestVersion == null || cancellationToken.IsCancellationRequested) return;

            var isUpdateRequired = RemoteResourceVersionUtils.IsUpdateRequired(_currentVersion, latestVersion);
            // Example: with IsUpdateRequired false and ForceDownloadMap false, only
            // OnVersionVerified is called. With ForceDownloadMap true, the map is fetched even for
            // the same version.
            if (!isUpdateRequired && !_settings.ForceDownloadMap)
            {
                _resourceMapObserver.OnVersionVerified();
                return;
            }

            // A null map ends the cycle before any event is sent or change is processed.
            var latestMap = await _configurationDownloader.DownloadMapAsync(latestVersion, cancellationToken);
            if (latestMap == null || cancellationToken.IsCancellationRequested) return;
            // Sent after the map arrives but before the lock is taken, so the event is emitted
            // even if processing later times out.
            _eventStream.SendAsync(GeneratedEvents.MAP_VERSION_UPDATING(_currentVersion, latestVersion));
            // Null means the logger wrapper never ran the action, for example on a lock timeout or
            // cancellation. The cycle then ends without advancing _currentVersion.
            var changeContainer = ProcessResourceChanges(latestMap, latestVersion, cancellationToken);
            if (cancellationToken.IsCancellationRequested || changeContainer == null) return;

            // This runs after the update lock has been released.
            UpdateDownloadQueue(changeContainer);

            // The version advances even when the change set was empty, because only a null
            // container stops the cycle.
            _currentVersion = latestVersion;
            Log.Info($"Updated to version {_currentVersion}.");
            _resourceMapObserver.OnMapUpdated();
        }

        private RemoteResourceChangeContainerModel ProcessResourceChanges(
            RemoteResourceMap latestMap,
            string latestVersion,
            CancellationToken cancellationToken)
        {
            RemoteResourceChangeContainerModel changeContainer = null;

            // The lambda assigns the captured changeContainer, which stays null if UpdateResources
            // returns without invoking it.
            _updateLoggerWrapper.UpdateResources(() =>
            {
                changeContainer = GetLatestResourceUpdates(latestMap);
                if (!changeContainer.IsEmpty)
                {
                    // Removals run before updates, and updates before additions. Each step is
                    // switched separately, and the diff is computed even if all three are off.
                    ExecuteIfEnabled(() => _changeProcessor.Remove(changeContainer.Removed),
                        _settings.RemoveProcessingEnabled);

                    ExecuteIfEnabled(() => _changeProcessor.Update(changeContainer.Updated),
                        _settings.UpdateProcessingEnabled);

                    ExecuteIfEnabled(() => _changeProcessor.Add(changeContainer.Added),
                        _settings.AddProcessingEnabled);

                    // Reports are cleared only when there were changes, after the enabled steps
                    // have run.
                    _remoteResourceReportsRepository.Clear();
                }
                else
                {
                    // An empty diff is logged as an error, but the cycle goes on and the version
                    // still advances.
                    Log.Error($"No new or pending resources to update. Version [{_currentVersion}]->[{latestVersion}]");
                }
            }, cancellationToken);

            return changeContainer;
        }

        private void UpdateDownloadQueue(RemoteResourceChangeContainerModel changeContainer)
        {
            // Re-downloads are scheduled only when update processing is enabled, matching the step
            // that applied the updates.
            if (!_settings.UpdateProcessingEnabled) return;

            foreach (var updatedPair in changeContainer.Updated)
            {
                // A bundle is queued only if at least one of its packages is registered. Bundles
                // with no registered package are skipped.
                var wasContentRegistered = updatedPair.Value.Any(package => _contentRegistrar.IsRegistered(package));
                if (!wasContentRegistered) continue;

                // Queued by bundle id, without priority.
                _downloadQueue.EnqueueNonPriority(updatedPair.Key);
            }
        }

        private RemoteResourceChangeContainerModel GetLatestResourceUpdates(RemoteResourceMap latestMap)
        {
            // New bundles come from the downloaded map and old ones from the repository. The
            // comparer splits them into Added, Updated and Removed groups.
            var bundles = _bundleGenerator.GenerateBundles(latestMap);
            var oldBundles = _bundleRepository.GetAll<RemoteResourceBundle<string, RemoteResourcePackage>>();
            return _bundleComparer.Compare(oldBundles, bundles);
        }

        private static void ExecuteIfEnabled(Action action, bool enabled)
        {
            if (enabled) action();
        }

        #endregion
    }
}
