/*
 * Wraps a download queue so that failed bundle downloads are reported to the error handler, along
 * with the elapsed time and the packages still missing. Every queue operation and event
 * subscription is passed straight through to the inner queue. The constructor also subscribes the
 * decorator's own handlers to that queue. A stopwatch per bundle id starts on DownloadStarting and
 * is dropped on success, cancellation or failure. On failure its elapsed time picks the error code
 * and goes into the message. Dispose must be called to detach these handlers.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Models;
using Core.Utils;
using DynamicConfig;
using RemoteResources;
using XLog;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceDownloadQueueLoggerDecorator : IRemoteResourceDownloadQueue, IDisposable
    {
        private const int DownloadFailErrorCode = 15001;
        private const int DownloadTimeoutErrorCode = 15014;

        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Keyed by bundle id; a bundle has an entry only between its start event and its end event
        /// (downloaded, canceled or failed).
        /// </summary>
        private readonly ConcurrentDictionary<string, Stopwatch> _bundlesStopwatches;
        /// <summary>
        /// Zero or negative turns off the timeout error code; see OnDownloadFailed.
        /// </summary>
        private readonly TimeSpan _timeout;

        /// <summary>
        /// Subscriptions go directly onto the inner queue, so that queue invokes these handlers
        /// itself and Dispose does not remove them.
        /// </summary>
        public event Action<string> DownloadStarting
        {
            add { _downloadQueue.DownloadStarting += value; }
            remove { _downloadQueue.DownloadStarting -= value; }
        }

        public event Action<string> DownloadCanceled
        {
            add { _downloadQueue.DownloadCanceled += value; }
            remove { _downloadQueue.DownloadCanceled -= value; }
        }
        
        public event Action<string, RemoteResourceException> DownloadFailed
        {
            add { _downloadQueue.DownloadFailed += value; }
            remove { _downloadQueue.DownloadFailed -= value; }
        }
        
        public event Action<string> Downloaded
        {
            add { _downloadQueue.Downloaded += value; }
            remove { _downloadQueue.Downloaded -= value; }
        }
        
        public event Action<string> AddingToQueue
        {
            add { _downloadQueue.AddingToQueue += value; }
            remove { _downloadQueue.AddingToQueue -= value; }
        }

        public RemoteResourceDownloadQueueLoggerDecorator(
            IRemoteResourceDownloadQueue downloadQueue,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IErrorHandler errorHandler,
            IDynamicConfig dynamicConfig)
        {
            _downloadQueue = downloadQueue;
            _bundleRepository = bundleRepository;
            _errorHandler = errorHandler;
            // Read once, in whole seconds; later config changes are not picked up.
            _timeout = TimeSpan.FromSeconds(dynamicConfig.Get<long>("remote_assets:assets_timeout"));

            _bundlesStopwatches = new ConcurrentDictionary<string, Stopwatch>();

            // These handlers keep the stopwatch map in step with the inner queue's lifecycle;
            // Dispose removes them again.
            _downloadQueue.DownloadFailed += OnDownloadFailed;
            _downloadQueue.DownloadCanceled += OnDownloadCanceled;
            _downloadQueue.DownloadStarting += OnDownloadStarting;
            _downloadQueue.Downloaded += OnDownloaded;
        }

        public void Enqueue(string bundleId) => _downloadQueue.Enqueue(bundleId);

        public void EnqueueNonPriority(string bundleId) => _downloadQueue.EnqueueNonPriority(bundleId);

        public void PrioritizeInQueue(string bundleId) => _downloadQueue.PrioritizeInQueue(bundleId);

        public void CancelDonwload(string bundleId) => _downloadQueue.CancelDonwload(bundleId);

        public void SwitchDownloadMode(DownloadMode downloadMode) => _downloadQueue.SwitchDownloadMode(downloadMode);

        /// <summary>
        /// Detaches only the decorator's own handlers; subscriptions made through the forwarding
        /// events stay on the inner queue.
        /// </summary>
        public void Dispose()
        {
            _downloadQueue.DownloadFailed -= OnDownloadFailed;
            _downloadQueue.DownloadCanceled -= OnDownloadCanceled;
            _downloadQueue.DownloadStarting -= OnDownloadStarting;
            _downloadQueue.Downloaded -= OnDownloaded;
        }

        private void OnDownloadFailed(string bundleId, RemoteResourceException exception)
        {
            var elapsedTime = TimeSpan.Zero;
            // The stopwatch is removed before the low-disk check so that no entry is left behind
            // for an unreported failure. If the bundle never started, there is no entry and the
            // elapsed time stays zero.
            if (_bundlesStopwatches.TryRemove(bundleId, out var stopWatch))
            {
                elapsedTime = stopWatch.Elapsed;
            }

            // Low disk space failures are not reported to the error handler.
            if (exception is RemoteResourceLowDiskSpaceException)
            {
                return;
            }

            string message = GetErrorMessage(bundleId, elapsedTime);
            // With a 30 s timeout, 31.2 s elapsed gives 15014 and 12 s gives 15001. With a timeout
            // of 0, every failure gets 15001.
            int errorCode = _timeout > TimeSpan.Zero && elapsedTime >= _timeout ? DownloadTimeoutErrorCode : DownloadFailErrorCode;
            var error = new ErrorHandling.ErrorReporter.ReportableError(errorCode, message, exception)
            {
                ErrorContext = new RemoteResourceErrorContext(bundleId)
            };
            _errorHandler.Handle(error);
        }

        private void OnDownloadStarting(string bundleId)
        {
            // TryAdd keeps an existing stopwatch, so a repeated start for the same bundle is timed
            // from its first start.
            _bundlesStopwatches.TryAdd(bundleId, Stopwatch.StartNew());
        }
        
        private void OnDownloaded(string bundleId)
        {
            _bundlesStopwatches.TryRemove(bundleId, out var stopWatch);
        }
        
        private void OnDownloadCanceled(string bundleId)
        {
            _bundlesStopwatches.TryRemove(bundleId, out var stopWatch);
        }
        
        /// <summary>
        /// Elapsed time is printed as minutes, seconds and milliseconds (65.25 s prints as
        /// 01:05.250). One line follows for each package of the bundle that is not yet downloaded.
        /// </summary>
        private string GetErrorMessage(string bundleId, TimeSpan elapsedTime)
        {
            var builder = new StringBuilder();

            builder.AppendLine($"Download of bundle [{bundleId}] failed after {elapsedTime:mm\\:ss\\.fff} seconds. It has next not downloaded packages:");
            var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);
            // An id unknown to the repository yields only the header line.
            if (bundle != null)
            {
                foreach (var resource in bundle.Resources.Where(r => !r.IsDownloaded))
                {
                    builder.AppendLine("id=" + resource.ResourceBundleId + ", url=" + resource.Url);
                }
            }

            return builder.ToString();
        }
    }
}
