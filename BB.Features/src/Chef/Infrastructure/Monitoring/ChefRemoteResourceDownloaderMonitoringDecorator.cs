/*
 * Decorates the remote resource downloader so that every download request, awaited or not, first
 * announces its bundle id through RemoteResourceRequested and is then forwarded unchanged. The
 * resource data provider uses that announcement to count bundles that were already downloaded when
 * they were requested.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using RemoteResources;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefRemoteResourceDownloaderMonitoringDecorator : IRemoteResourceDownloader
    {
        private readonly IRemoteResourceDownloader _remoteResourceDownloader;

        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public ChefRemoteResourceDownloaderMonitoringDecorator(IRemoteResourceDownloader remoteResourceDownloader, ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _remoteResourceDownloader = remoteResourceDownloader;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public Task<DownloadResult> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
        {
            // The event is raised before forwarding, so subscribers see the bundle's state as it
            // was before this request.
            _loadingMonitoringEventAggregator.RemoteResourceRequested.Raise(bundleId);
            
            return _remoteResourceDownloader.DownloadAsync(bundleId, settings, token);
        }

        public void BeginDownload(string bundleId, DownloadSettings settings)
        {
            _loadingMonitoringEventAggregator.RemoteResourceRequested.Raise(bundleId);
            
            _remoteResourceDownloader.BeginDownload(bundleId, settings);
        }
    }
}
