// Replaces the RemoteResources library's bundle downloader (stand-in written from the game's callers).
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RemoteResources
{
    /// <summary>
    /// Downloads the resources of a bundle that are not on disk yet, one after another, checks
    /// each with the verifier, records it in the settings and reports the bundle's progress.
    /// </summary>
    public class RemoteResourceDownloader<TBundleId, TResource> where TResource : RemoteResource<TBundleId>
    {
        private readonly IRemoteResourceStorage _storage;
        private readonly IRemoteResourceVerifier _verifier;
        private readonly DownloadWorker _worker;
        private readonly IRemoteResourceSettings<TBundleId, TResource> _settings;
        private readonly ProgressReporter<TBundleId> _progressReporter;
        private readonly RemoteResourceDownloaderSettings _downloaderSettings;

        public RemoteResourceDownloader(IRemoteResourceStorage storage,
                                        IRemoteResourceVerifier verifier,
                                        DownloadWorker worker,
                                        IRemoteResourceSettings<TBundleId, TResource> settings,
                                        ProgressReporter<TBundleId> progressReporter,
                                        RemoteResourceDownloaderSettings downloaderSettings)
        {
            _storage = storage;
            _verifier = verifier;
            _worker = worker;
            _settings = settings;
            _progressReporter = progressReporter;
            _downloaderSettings = downloaderSettings;
        }

        public async Task DownloadAsync(RemoteResourceBundle<TBundleId, TResource> bundle, CancellationToken token)
        {
            ReportProgress(bundle);
            foreach (var resource in bundle.Resources.Where(r => !r.IsDownloaded).ToList()) {
                for (var attempt = 0; ; attempt++) {
                    try {
                        await _worker.DownloadAsync(resource, _storage, () => ReportProgress(bundle), token).ConfigureAwait(false);
                        break;
                    }
                    catch (RemoteResourceException e) when (attempt < _downloaderSettings.RetryCount
                                                            && !(e is RemoteResourceLowDiskSpaceException)
                                                            && !(e is RemoteResourceInvalidException)) {
                    }
                }

                if (!_verifier.Verify(resource, true)) {
                    _storage.DeleteFile(resource.FileName);
                    resource.Size = 0;
                    resource.Offset = 0;
                    _settings.Delete(resource);
                    throw new RemoteResourceInvalidException($"Resource [{resource.BundleId}] of bundle [{bundle.Id}] failed verification");
                }

                _settings.Update(resource);
            }

            _progressReporter.Report(bundle.Id, 1f);
        }

        /// <summary>
        /// The mean of the resources' shares on disk; a resource of unknown size counts as 0.
        /// </summary>
        private void ReportProgress(RemoteResourceBundle<TBundleId, TResource> bundle)
        {
            if (bundle.Resources.Count == 0) {
                return;
            }

            var progress = bundle.Resources.Average(r => r.Size > 0 ? System.Math.Min(1f, (float) r.Offset / r.Size) : 0f);
            _progressReporter.Report(bundle.Id, progress);
        }
    }
}
