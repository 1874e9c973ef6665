// Replaces the RemoteResources library's download queue (stand-in written from the game's callers).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RemoteResources
{
    /// <summary>
    /// Downloads queued bundles one at a time, in queue order. Enqueue and PrioritizeInQueue put a
    /// bundle first and allow it in the limited (cellular) mode; EnqueueNonPriority puts it last.
    /// In the limited mode only allowed bundles start; the others wait for the unlimited mode.
    /// Each bundle raises DownloadStarting, then Downloaded, DownloadCanceled or DownloadFailed;
    /// a bundle cancelled while queued raises DownloadCanceled only.
    /// </summary>
    public class RemoteResourceDownloadQueue<TBundleId, TResource> where TResource : RemoteResource<TBundleId>
    {
        private readonly RemoteResourceDownloader<TBundleId, TResource> _downloader;
        private readonly RemoteResourceBundleRepository<TBundleId, TResource> _repository;
        private readonly RemoteResourceDownloadQueueSettings _settings;

        private readonly object _syncRoot = new object();
        private readonly List<TBundleId> _queue = new List<TBundleId>();
        private readonly HashSet<TBundleId> _allowedInLimitedMode = new HashSet<TBundleId>();
        private DownloadMode _mode = DownloadMode.Ethernet;
        private bool _isDownloading;
        private TBundleId _current;
        private CancellationTokenSource _currentCancellation;

        public RemoteResourceDownloadQueue(RemoteResourceDownloader<TBundleId, TResource> downloader,
                                           RemoteResourceBundleRepository<TBundleId, TResource> repository,
                                           RemoteResourceDownloadQueueSettings settings)
        {
            _downloader = downloader;
            _repository = repository;
            _settings = settings;
        }

        public event Action<TBundleId> DownloadStarting = delegate { };

        public event Action<TBundleId> DownloadCanceled = delegate { };

        public event Action<TBundleId, RemoteResourceException> DownloadFailed = delegate { };

        public event Action<TBundleId> Downloaded = delegate { };

        public bool IsDownloading(TBundleId bundleId)
        {
            lock (_syncRoot) {
                return _isDownloading && Equals(_current, bundleId);
            }
        }

        public bool IsInQueue(TBundleId bundleId)
        {
            lock (_syncRoot) {
                return _queue.Contains(bundleId);
            }
        }

        public void Enqueue(TBundleId bundleId)
        {
            lock (_syncRoot) {
                _queue.Remove(bundleId);
                _queue.Insert(0, bundleId);
                _allowedInLimitedMode.Add(bundleId);
            }

            StartNext();
        }

        public void EnqueueNonPriority(TBundleId bundleId)
        {
            lock (_syncRoot) {
                if (!_queue.Contains(bundleId)) {
                    _queue.Add(bundleId);
                }
            }

            StartNext();
        }

        public void PrioritizeInQueue(TBundleId bundleId)
        {
            lock (_syncRoot) {
                if (!_queue.Remove(bundleId)) {
                    return;
                }

                _queue.Insert(0, bundleId);
                _allowedInLimitedMode.Add(bundleId);
            }

            StartNext();
        }

        public void EnsureAllowedInLimitedMode(TBundleId bundleId)
        {
            lock (_syncRoot) {
                _allowedInLimitedMode.Add(bundleId);
            }
        }

        public void CancelDownload(TBundleId bundleId)
        {
            bool wasQueued;
            lock (_syncRoot) {
                wasQueued = _queue.Remove(bundleId);
                if (!wasQueued && _isDownloading && Equals(_current, bundleId)) {
                    _currentCancellation.Cancel();
                }
            }

            if (wasQueued) {
                DownloadCanceled(bundleId);
            }
        }

        public void SwitchDownloadMode(DownloadMode downloadMode)
        {
            lock (_syncRoot) {
                _mode = downloadMode;
                if (_mode == DownloadMode.Cellular && _settings.CancelDownloadsInLimitedMode
                    && _isDownloading && !_allowedInLimitedMode.Contains(_current)) {
                    _currentCancellation.Cancel();
                }
            }

            StartNext();
        }

        private void StartNext()
        {
            TBundleId bundleId;
            CancellationTokenSource cancellation;
            lock (_syncRoot) {
                if (_isDownloading) {
                    return;
                }

                var index = _queue.FindIndex(id => _mode != DownloadMode.Cellular || _allowedInLimitedMode.Contains(id));
                if (index < 0) {
                    return;
                }

                bundleId = _queue[index];
                _queue.RemoveAt(index);
                _isDownloading = true;
                _current = bundleId;
                _currentCancellation = cancellation = new CancellationTokenSource();
            }

            Task.Run(() => DownloadAsync(bundleId, cancellation));
        }

        private async Task DownloadAsync(TBundleId bundleId, CancellationTokenSource cancellation)
        {
            Action raise;
            try {
                DownloadStarting(bundleId);
                var bundle = _repository.Get<RemoteResourceBundle<TBundleId, TResource>>(bundleId);
                if (bundle == null) {
                    throw new RemoteResourceException($"Bundle [{bundleId}] is not known");
                }

                await _downloader.DownloadAsync(bundle, cancellation.Token).ConfigureAwait(false);
                raise = () => Downloaded(bundleId);
            }
            catch (OperationCanceledException) when (cancellation.IsCancellationRequested) {
                raise = () => DownloadCanceled(bundleId);
            }
            catch (RemoteResourceException e) {
                raise = () => DownloadFailed(bundleId, e);
            }
            catch (Exception e) {
                raise = () => DownloadFailed(bundleId, new RemoteResourceException($"Download of bundle [{bundleId}] failed", e));
            }

            lock (_syncRoot) {
                _isDownloading = false;
                _currentCancellation = null;
            }

            cancellation.Dispose();
            raise();
            StartNext();
        }
    }
}
