/*
 * Wraps a download queue and forwards every call and event subscription unchanged. When statistics
 * are enabled, it also sends a BUNDLE_DOWNLOADED event each time the queue raises
 * DownloadStarting. The enabled flag is read once at construction. The constructor hooks its
 * handler directly on the inner queue, and Dispose removes it.
 */
using System;
using EventStream;
using RemoteResources;

namespace BB.Features.Resources.Remote.Statistics
{
internal sealed class RemoteResourceDownloadQueueStatisticsDecorator : IRemoteResourceDownloadQueue, IDisposable
{
	private readonly IRemoteResourceDownloadQueue _downloadQueue;
	private readonly IEventStream _eventStream;
	private readonly bool _enabledStatistics;
	
	/// <summary>
	/// Accessors forward to the inner queue, so subscribers are raised by it directly.
	/// </summary>
	public event Action<string> DownloadStarting
	{
		add => _downloadQueue.DownloadStarting += value;
		remove => _downloadQueue.DownloadStarting -= value;
	}
	public event Action<string> DownloadCanceled
	{
		add => _downloadQueue.DownloadCanceled += value;
		remove => _downloadQueue.DownloadCanceled -= value;
	}
	public event Action<string, RemoteResourceException> DownloadFailed
	{
		add => _downloadQueue.DownloadFailed += value;
		remove => _downloadQueue.DownloadFailed -= value;
	}
	public event Action<string> Downloaded
	{
		add => _downloadQueue.Downloaded += value;
		remove => _downloadQueue.Downloaded -= value;
	}
	public event Action<string> AddingToQueue
	{
		add => _downloadQueue.AddingToQueue += value;
		remove => _downloadQueue.AddingToQueue -= value;
	}

	public RemoteResourceDownloadQueueStatisticsDecorator(IRemoteResourceDownloadQueue downloadQueue,
	                                                      IEventStream eventStream,
	                                                      IRemoteResourceDownloaderStatisticsSettings statisticsSettings)
	{
		_downloadQueue = downloadQueue;
		_eventStream = eventStream;
		_enabledStatistics = statisticsSettings.Enabled;
		
		_downloadQueue.DownloadStarting += OnDownloadStarting;
	}

	public void Dispose()
	{
		_downloadQueue.DownloadStarting -= OnDownloadStarting;
	}
	
	public void Enqueue(string bundleId)
	{
		_downloadQueue.Enqueue(bundleId);
	}

	public void EnqueueNonPriority(string bundleId)
	{
		_downloadQueue.EnqueueNonPriority(bundleId);
	}

	public void PrioritizeInQueue(string bundleId)
	{
		_downloadQueue.PrioritizeInQueue(bundleId);
	}
	
	public void CancelDonwload(string bundleId)
	{
		_downloadQueue.CancelDonwload(bundleId);
	}

	public void SwitchDownloadMode(DownloadMode downloadMode)
	{
		_downloadQueue.SwitchDownloadMode(downloadMode);
	}

	private void OnDownloadStarting(string bundleId)
	{
		if (_enabledStatistics)
		{
			// Sent when a download starts, not when it completes; the returned task is not
			// awaited.
			_eventStream.SendAsync(GeneratedEvents.BUNDLE_DOWNLOADED(bundleId));
		}
	}
}
}
