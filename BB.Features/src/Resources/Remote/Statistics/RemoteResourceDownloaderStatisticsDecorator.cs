/*
 * Wraps a resource downloader and sends a BUNDLE_USED event for each DownloadAsync call when
 * statistics are enabled. BeginDownload is forwarded without an event.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.Models;
using EventStream;
using RemoteResources;

namespace BB.Features.Resources.Remote.Statistics
{
internal class RemoteResourceDownloaderStatisticsDecorator : IRemoteResourceDownloader
{
	private readonly IRemoteResourceDownloader _remoteResourceDownloader;
	private readonly IEventStream _eventStream;
	private readonly bool _enabledStatistics;

	public RemoteResourceDownloaderStatisticsDecorator(IRemoteResourceDownloaderStatisticsSettings remoteResourceDownloaderStatisticsSettings,
	                                                   IRemoteResourceDownloader remoteResourceDownloader,
	                                                   IEventStream eventStream)
	{
		_enabledStatistics = remoteResourceDownloaderStatisticsSettings.Enabled;
		_remoteResourceDownloader = remoteResourceDownloader;
		_eventStream = eventStream;
	}

	public Task<DownloadResult> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
	{
		if (_enabledStatistics)
		{
			// Sent before delegating, whatever the download's outcome, and not awaited.
			_eventStream.SendAsync(GeneratedEvents.BUNDLE_USED(bundleId));
		}

		return _remoteResourceDownloader.DownloadAsync(bundleId, settings, token);
	}

	public void BeginDownload(string bundleId, DownloadSettings settings)
	{
		_remoteResourceDownloader.BeginDownload(bundleId, settings);
	}
}
}
