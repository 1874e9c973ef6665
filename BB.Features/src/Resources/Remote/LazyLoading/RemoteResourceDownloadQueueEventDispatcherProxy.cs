/*
 * Wraps a download queue, forwarding every call and event subscription to it, and reports queue
 * activity to the event dispatcher. A bundle is reported as processing when it is enqueued through
 * this proxy and again when the queue raises DownloadStarting. Downloaded, DownloadCanceled and
 * DownloadFailed become ItemProcessed with the matching ProcessState. Dispose unhooks these
 * handlers from the inner queue.
 */
using System;
using RemoteResources;

namespace BB.Features.Resources.Remote.LazyLoading
{
internal class RemoteResourceDownloadQueueEventDispatcherProxy : IRemoteResourceDownloadQueue, IDisposable
{
	private readonly IRemoteResourceDownloadQueue _downloadQueue;
	private readonly IRemoteResourceDownloadQueueEventDispatcher _eventDispatcher;

	/// <summary>
	/// Accessors forward to the inner queue, so handlers added here are stored on and raised by it.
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

	public RemoteResourceDownloadQueueEventDispatcherProxy(IRemoteResourceDownloadQueue downloadQueue,
	                                                       IRemoteResourceDownloadQueueEventDispatcher eventDispatcher)
	{
		_downloadQueue = downloadQueue;
		_eventDispatcher = eventDispatcher;
		// Subscribing through the forwarding events puts these handlers on the inner queue itself.
		DownloadStarting += _eventDispatcher.NotifyItemProcessing;
		Downloaded += OnDownloaded;
		DownloadCanceled += OnDownloadCanceled;
		DownloadFailed += OnDownloadFailed;
	}

	public void Enqueue(string bundleId)
	{
		// Listeners are told before the inner queue receives the bundle.
		_eventDispatcher.NotifyItemProcessing(bundleId);
		_downloadQueue.Enqueue(bundleId);
	}

	public void EnqueueNonPriority(string bundleId)
	{
		_eventDispatcher.NotifyItemProcessing(bundleId);
		_downloadQueue.EnqueueNonPriority(bundleId);
	}

	/// <summary>
	/// Reprioritising and cancelling raise no notification here; a cancel reaches listeners only
	/// through DownloadCanceled.
	/// </summary>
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

	public void Dispose()
	{
		DownloadStarting -= _eventDispatcher.NotifyItemProcessing;
		Downloaded -= OnDownloaded;
		DownloadCanceled -= OnDownloadCanceled;
		DownloadFailed -= OnDownloadFailed;
	}
	
	#region Event dispatching

	/// <summary>
	/// The exception is dropped; only the Failed state is passed on.
	/// </summary>
	private void OnDownloadFailed(string bundleId, RemoteResourceException exception)
	{
		_eventDispatcher.NotifyItemProcessed(bundleId, ProcessState.Failed);
	}

	private void OnDownloadCanceled(string bundleId)
	{
		_eventDispatcher.NotifyItemProcessed(bundleId, ProcessState.Canceled);
	}

	private void OnDownloaded(string bundleId)
	{
		_eventDispatcher.NotifyItemProcessed(bundleId, ProcessState.Downloaded);
	}
	
	#endregion
}
}
