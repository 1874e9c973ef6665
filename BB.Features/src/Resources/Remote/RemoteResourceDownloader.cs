/*
 * Drives bundle downloads through the download queue and lets callers wait for them to finish.
 * Bundle ids are first normalized through the package path resolver and the bundle id generator.
 * DownloadAsync reports and fails for bundles missing from the repository and succeeds at once for
 * bundles already downloaded. Otherwise it enqueues the bundle and awaits a
 * RequestResourceBundleHandler, optionally with a timeout. A downloads counter tracks the waiters
 * on each bundle, so a cancelled wait cancels the queued download only when no other waiter
 * remains. A successful wait sends a download-time event with the bundle's total size.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.BundleGenerators;
using BB.Features.Resources.Remote.Cache;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using Core.Utils;
using EventStream;
using RemoteResources;
using XLog;

namespace BB.Features.Resources.Remote
{
    internal sealed class RemoteResourceDownloader : IRemoteResourceDownloader
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RemoteResourceDownloader");

        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly RemoteResourceEventAggregator                  _eventAggregator;
        private readonly IRemoteResourceDownloadQueue                   _downloadQueue;
        private readonly IRemoteResourceManager                         _remoteResourceManager;
        private readonly IRemoteResourceErrorHandler                    _errorHandler;
        private readonly IRemoteResourceDownloadsCounter                _downloadsCounter;
        private readonly IRemoteResourceBundleIdGenerator               _bundleIdGenerator;
        private readonly IRemoteResourceSynchronizationContext          _synchronizationContext;
        private readonly IPackagePathResolver                           _packagePathResolver;
        private readonly IEventStream                                   _eventStream;
        private readonly IRemoteResourceReportsRepository               _remoteResourceReportsRepository;
        private readonly IRemoteResourceMapCache                        _mapCache;


        public RemoteResourceDownloader(
            RemoteResourceBundleRepository<string, RemoteResourcePackage>   bundleRepository,
            RemoteResourceEventAggregator           eventAggregator,
            IRemoteResourceDownloadQueue            downloadQueue,
            IRemoteResourceManager                  remoteResourceManager,
            IRemoteResourceErrorHandler             errorHandler,
            IRemoteResourceDownloadsCounter         downloadsCounter,
            IRemoteResourceBundleIdGenerator        bundleIdGenerator,
            IRemoteResourceSynchronizationContext   synchronizationContext,
            IPackagePathResolver                    packagePathResolver,
            IEventStream                            eventStream,
            IRemoteResourceReportsRepository        remoteResourceReportsRepository,
            IRemoteResourceMapCache                 mapCache)
        {
            _bundleRepository                   = bundleRepository;
            _eventAggregator                    = eventAggregator;
            _downloadQueue                      = downloadQueue;
            _remoteResourceManager              = remoteResourceManager;
            _errorHandler                       = errorHandler;
            _downloadsCounter                   = downloadsCounter;
            _bundleIdGenerator                  = bundleIdGenerator;
            _synchronizationContext             = synchronizationContext;
            _packagePathResolver                = packagePathResolver;
            _eventStream                        = eventStream;
            _remoteResourceReportsRepository    = remoteResourceReportsRepository;
            _mapCache                           = mapCache;
        }


        //IRemoteResourceDownloader

        public async Task<DownloadResult> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
        {
            // The id is normalized before the lookup, so the repository, the manager and the queue
            // all see the same generated id.
            bundleId = PrepareBundleId(bundleId);
            
            // The using block encloses the awaited download, so this synchronization scope stays
            // open until the whole download attempt finishes, not just the synchronous checks.
            using (_synchronizationContext.CreateResources(-1)) {
                if (_bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId) == null) {
                    HandleBundleNotFound(bundleId);
                    return new DownloadResult{IsSuccess = false};
                }

                if (_remoteResourceManager.IsDownloaded(bundleId)) {
                    return new BingoDownloadResult {IsSuccess = true};
                }

                return await TryDownloadAsync(bundleId, settings, token).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Fire-and-forget: the bundle is queued without waiting, and without the repository check
        /// that DownloadAsync makes.
        /// </summary>
        public void BeginDownload(string bundleId, DownloadSettings settings)
        {
            using (_synchronizationContext.CreateResources(-1)) {
                if (_remoteResourceManager.IsDownloaded(bundleId)) {
                    return;
                }

                BeginDownloadInternal(bundleId, settings);
            }
        }

        private void HandleBundleNotFound(string bundleId)
        {
            string message = "Requested bundle [" + bundleId + "] does not exist. Map version: " + _mapCache.Version;
            // Error 15004 is reported on every miss, but 15012 only once per bundle id, because
            // the reports repository remembers ids already reported. For example, two requests for
            // the same missing id produce two 15004 errors and one 15012.
            _errorHandler.Handle(new ReportableError(15004, message){ErrorContext = new RemoteResourceErrorContext(bundleId)});

            if (!_remoteResourceReportsRepository.Contains(bundleId)) {
                _remoteResourceReportsRepository.Add(bundleId);
                _errorHandler.Handle(new ReportableError(15012, message){ErrorContext = new RemoteResourceErrorContext(bundleId)});
            }
        }

        private async Task<DownloadResult> TryDownloadAsync(string bundleId, DownloadSettings settings, CancellationToken stopToken)
        {
            Log.Info("Resource bundle [" + bundleId + "] is requesting...");

            DownloadResult result;
            result = await RequestRemoteAssetsAsync(bundleId, settings, stopToken).ConfigureAwait(false);

            // A cancel request overrides any result, a success included, so the caller gets a
            // fresh IsCanceled result with no error attached.
            if (stopToken.IsCancellationRequested) {
                return new DownloadResult{IsCanceled = true};
            }

            if (result.IsSuccess) {
                Log.Info("Resource bundle [" + bundleId + "] request is completed");
            } else {
                // The warning lists every package of the bundle that is still not downloaded, with
                // its id and URL.
                var errorMessage    = GetErrorMessage(bundleId);
                var exception       = result.Error;
                Log.Warn(errorMessage, exception);
            }

            return result;
        }

        private async Task<DownloadResult> RequestRemoteAssetsAsync(string bundleId, DownloadSettings settings, CancellationToken stopToken)
        {
            var result = new DownloadResult();
            var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);

            // The handler is created before the bundle is queued, so it already exists when the
            // queue starts raising events for the bundle; it is disposed only after the counter
            // and cancel steps below.
            using (var handler = new RequestResourceBundleHandler(bundle, _downloadQueue, _eventAggregator, stopToken)) {
                var sw = Stopwatch.StartNew();

                BeginDownloadInternal(bundleId, settings);
                _downloadsCounter.Add(bundleId);

                try {
                    // A zero Timeout means no time limit, only cancellation through the token; any
                    // other value also ends the wait with the TimeoutException caught below.
                    result.IsSuccess = settings.Timeout == TimeSpan.Zero
                        ? await handler.Result.WithFastCancellation(stopToken).ConfigureAwait(false)
                        : await handler.Result.WithTimeout(settings.Timeout, stopToken).ConfigureAwait(false);
                } catch (TimeoutException e) {
                    // A timeout is treated like a cancellation, so it can also cancel the queued
                    // download below.
                    result.IsCanceled = true;
                    result.Error = e;
                } catch (OperationCanceledException e) {
                    result.IsCanceled = true;
                    result.Error = e;
                } catch (RemoteResourceException e) {
                    // A download error leaves IsCanceled false, so the queued download is not
                    // cancelled and IsSuccess keeps its default of false.
                    result.Error = e;
                }

                // Checked again after the wait, because the token may fire after the handler has
                // already completed.
                if (stopToken.IsCancellationRequested) {
                    result.IsCanceled = true;
                }

                // Remove runs before the Any check so this call no longer counts as a waiter.
                // Example: two callers await one bundle and one cancels; one waiter remains, Any
                // is true, and the download goes on for the other caller.
                _downloadsCounter.Remove(bundleId);

                if (result.IsCanceled && !_downloadsCounter.Any(bundleId)) {
                    _downloadQueue.CancelDonwload(bundleId);
                }

                if (result.IsSuccess) {
                    // The size sums all of the bundle's resources, whether fetched now or earlier,
                    // and the elapsed time includes time spent waiting in the queue; the event is
                    // sent without being awaited.
                    int size = bundle.Resources.Sum(r => r.Size);
                    _eventStream.SendAsync(GeneratedEvents.REMOTE_ASSET_DL_TIME((float)sw.Elapsed.TotalSeconds, size, bundle.Id));
                }
            }

            return result;
        }

        /// <summary>
        /// HighPriority chooses between the queue's Enqueue, which also moves an already waiting
        /// bundle forward, and EnqueueNonPriority, which leaves it in place.
        /// </summary>
        public void BeginDownloadInternal(string bundleId, DownloadSettings settings)
        {
            bundleId = PrepareBundleId(bundleId);
            if (settings.HighPriority) {
                BeginHighPriorityDownload(bundleId);
            } else {
                BeginDownloadInternal(bundleId);
            }
        }

        private void BeginDownloadInternal(string bundleId)
        {
            _downloadQueue.EnqueueNonPriority(bundleId);
        }

        private void BeginHighPriorityDownload(string bundleId)
        {
            _downloadQueue.Enqueue(bundleId);
        }

        private string GetErrorMessage(string bundleId)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Download of bundle [" + bundleId + "] failed. It has next not downloaded packages:");

            foreach (var package in _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId).Resources.Where(r => !r.IsDownloaded)) {
                sb.AppendLine("id=" + package.ResourceBundleId + ", url=" + package.Url);
            }
            return sb.ToString();
        }

        private string PrepareBundleId(string bundleId)
        {
            // The id is mapped to its origin path, and the bundle id is generated again from that
            // path, so callers may pass either form.
            var originPath = _packagePathResolver.GetOriginPath(bundleId);
            return _bundleIdGenerator.GenerateBundleId(originPath);
        }
    }
}
