/*
 * Turns the download of one bundle into a task. Result completes with true once every package of
 * the bundle has been registered. It is cancelled when the queue cancels the bundle and faults
 * with the queue's exception when the download fails. _cancellationSource doubles as a finished
 * flag: the first outcome cancels it, and all handlers then ignore further events. Package
 * registrations come through the event aggregator; cancellations and failures come through the
 * download queue.
 */
using System;
using System.Collections.Generic;
using Core.Events;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using XLog;

namespace BB.Features.Resources.Remote
{
    internal class RequestResourceBundleHandler : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RequestResourceBundleHandler));
        
        private readonly TaskCompletionSource<bool> _completionSource;
        private readonly CancellationTokenSource _cancellationSource;
        private readonly string _resourceBundleId;
        private readonly HashSet<string> _packageIds;
        private readonly IRemoteResourceDownloadQueue _downloadQueue;

        public RequestResourceBundleHandler(
            RemoteResourceBundle<string, RemoteResourcePackage> bundle,
            IRemoteResourceDownloadQueue downloadQueue,
            RemoteResourceEventAggregator eventAggregator,
            CancellationToken stopToken)
        {
            _resourceBundleId = bundle.Id;
            // Package ids still awaited; duplicate ids collapse into one.
            _packageIds = new HashSet<string>(bundle.Resources.Select(r => r.BundleId));
            _downloadQueue = downloadQueue;
            
            _completionSource = new TaskCompletionSource<bool>();
            _cancellationSource = new CancellationTokenSource();

            _downloadQueue.DownloadCanceled += OnCancelled;
            _downloadQueue.DownloadFailed += OnFailed;

            // The linked token is cancelled when this handler finishes or when stopToken fires,
            // whichever comes first.
            eventAggregator.PackageRegistered.SubscribeWithCancellation(OnPackageRegistered, CancellationTokenSource.CreateLinkedTokenSource(_cancellationSource.Token, stopToken).Token);
        }
        
        public Task<bool> Result => _completionSource.Task;

        /// <summary>
        /// Disposing before any outcome leaves Result pending, because Cancel here does not touch
        /// the completion source.
        /// </summary>
        public void Dispose()
        {
            _cancellationSource.Cancel();
            
            _downloadQueue.DownloadCanceled -= OnCancelled;
            _downloadQueue.DownloadFailed -= OnFailed;
        }

        private void OnPackageRegistered(string packageId)
        {
            if(_cancellationSource.IsCancellationRequested)
                return;

            // Packages of other bundles are ignored, and each awaited id counts once.
            if (_packageIds.Contains(packageId))
            {
                _packageIds.Remove(packageId);
                
                // A bundle with no packages never gets a handler: the downloader reports it as
                // downloaded before creating one.
                if (_packageIds.Count == 0)
                {
                    _cancellationSource.Cancel();
                    _completionSource.TrySetResult(true);
                }
            }
        }

        private void OnCancelled(string bundleId)
        {
            if(_cancellationSource.IsCancellationRequested)
                return;
            
            // Events for other bundles are ignored.
            if (_resourceBundleId == bundleId)
            {
                Log.Info($"Resource bundle [{bundleId}] downloading is canceled");
                _cancellationSource.Cancel();
                _completionSource.TrySetCanceled();
            }
        }

        private void OnFailed(string bundleId, RemoteResourceException ex)
        {
            if(_cancellationSource.IsCancellationRequested)
                return;
            
            if (_resourceBundleId == bundleId)
            {
                Log.Warn($"Resource bundle [{bundleId}] downloading is failed");
                _cancellationSource.Cancel();
                _completionSource.TrySetException(ex);
            }
        }
    }
}
