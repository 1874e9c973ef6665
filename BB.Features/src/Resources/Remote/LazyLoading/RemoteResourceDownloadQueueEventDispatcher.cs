/*
 * Relays download-queue processing notifications: the dispatcher interface sends them and the
 * notifier interface lets listeners subscribe.
 */
using System;

namespace BB.Features.Resources.Remote.LazyLoading
{
internal class RemoteResourceDownloadQueueEventDispatcher : IRemoteResourceDownloadQueueEventNotifier, IRemoteResourceDownloadQueueEventDispatcher
{
	/// <summary>
	/// Empty default handlers keep Invoke from throwing when nobody is subscribed.
	/// </summary>
	public event Action<string> ItemProcessing = _ => { };
	public event Action<string, ProcessState> ItemProcessed = (_, _) => { };

	public void NotifyItemProcessing(string bundleId)
	{
		ItemProcessing.Invoke(bundleId);
	}

	public void NotifyItemProcessed(string bundleId, ProcessState processState)
	{
		ItemProcessed.Invoke(bundleId, processState);
	}
}
}
