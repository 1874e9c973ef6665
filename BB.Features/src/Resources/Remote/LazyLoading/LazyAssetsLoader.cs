/*
 * Runs lazy bundle downloads that give way to other traffic on the shared download queue. Bundles
 * this loader is awaiting are tracked in _bundleDownloadDictionary, and queue events for any other
 * bundle call Cancel. Cancel aborts the current download through _downloadCts and creates a
 * pending idle task that the next LoadAsync waits on. Reset restarts the idle timer, and when it
 * elapses the idle task completes so lazy loading resumes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core.Utils;
using Monosyne;
using Unit = Monosyne.Unit;

namespace BB.Features.Resources.Remote.LazyLoading
{
internal class LazyAssetsLoader : ILazyAssetsLoader, IDisposable
{
	private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
	private readonly IRemoteResourceDownloadQueueEventNotifier _downloadQueueEventNotifier;
	/// <summary>
	/// Entries exist only while LoadAsync awaits that bundle; each starts as Canceled and is
	/// overwritten by OnItemProcessed.
	/// </summary>
	private readonly Dictionary<string, ProcessState> _bundleDownloadDictionary;
	private readonly GameTimer _queueIsIdleTimer;

	private CancellationTokenSource _downloadCts;
	/// <summary>
	/// Null while the queue counts as idle; otherwise a pending task that holds lazy loading
	/// paused.
	/// </summary>
	private TaskCompletionSource<Unit> _queueIsIdleTcs;

	public LazyAssetsLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
	                        IRemoteResourceDownloadQueueEventNotifier downloadQueueEventNotifier,
	                        ExternalAssetsLazyLoading.IExternalAssetsPreloaderSettings externalAssetsPreloaderSettings,
	                        IFramePulse framePulse)
	{
		_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
		_bundleDownloadDictionary = new Dictionary<string, ProcessState>();
		_downloadCts = new CancellationTokenSource();
		
		// Created and immediately stopped, so it only counts down after Reset.
		_queueIsIdleTimer = new GameTimer((float) externalAssetsPreloaderSettings.QueueIdleTimeoutMs, framePulse, default(GameTimer.TimerMode));
		_queueIsIdleTimer.Elapsed += OnQueueIsIdleTimerElapsed;
		_queueIsIdleTimer.Stop();
		
		_downloadQueueEventNotifier = downloadQueueEventNotifier;
		_downloadQueueEventNotifier.ItemProcessing += OnItemProcessing;
		_downloadQueueEventNotifier.ItemProcessed += OnItemProcessed;
	}

	private Task QueueIsIdleTask => _queueIsIdleTcs?.Task ?? Task.CompletedTask;

	#region ILazyAssetsLoader

	public async Task<ProcessState> LoadAsync(string bundleId, CancellationToken cancellationToken)
	{
		try
		{
			// If the caller cancels during the pause, Reset restarts the idle countdown and
			// Canceled is returned.
			await QueueIsIdleTask.WithFastCancellation(cancellationToken);
		}
		catch (OperationCanceledException)
		{
			Reset();

			return ProcessState.Canceled;
		}

		// The download aborts when either the caller cancels or Cancel fires the current
		// _downloadCts.
		using (var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_downloadCts.Token, cancellationToken))
		{
			_bundleDownloadDictionary[bundleId] = ProcessState.Canceled;

			try
			{
				var successfulDownload = await _downloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.Default, cancellationTokenSource.Token);
				// When the command reports no success, the state recorded by OnItemProcessed is
				// returned, e.g. Failed; with no event it stays Canceled.
				return successfulDownload
					? ProcessState.Downloaded
					: _bundleDownloadDictionary[bundleId];
			}
			finally
			{
				// After removal, later events for this bundle are treated as another bundle's.
				_bundleDownloadDictionary.Remove(bundleId);
			}
		}
	}
	
	#endregion

	#region IDisposable

	public void Dispose()
	{
		_downloadQueueEventNotifier.ItemProcessing -= OnItemProcessing;
		_downloadQueueEventNotifier.ItemProcessed -= OnItemProcessed;
		_queueIsIdleTimer.Elapsed -= OnQueueIsIdleTimerElapsed;
		
		_downloadCts.Cancel();
		_downloadCts.Dispose();
		_queueIsIdleTimer.Stop();
	}
	
	#endregion

	#region Event handling
	
	/// <summary>
	/// Any bundle this loader is not awaiting starting to process pauses lazy loading, even when
	/// none of its own downloads is running.
	/// </summary>
	private void OnItemProcessing(string bundleId)
	{
		if (!IsBundleProcessing(bundleId))
		{
			Cancel();
		}
	}
	
	/// <summary>
	/// Another bundle finishing restarts the idle countdown, so the pause ends only after
	/// QueueIdleTimeoutMs with no new outside activity.
	/// </summary>
	private void OnItemProcessed(string bundleId, ProcessState processState)
	{
		if (IsBundleProcessing(bundleId))
		{
			_bundleDownloadDictionary[bundleId] = processState;

			switch (processState)
			{
				case ProcessState.Canceled:
					// Canceled caused by Cancel keeps the pause; a cancel from elsewhere restarts
					// the countdown.
					if (_downloadCts.IsCancellationRequested)
						Cancel();
					else
						Reset();
					break;
				case ProcessState.Failed:
					Reset();
					break;
			}
		}
		else
		{
			Reset();
		}
	}

	#endregion
	
	private void OnQueueIsIdleTimerElapsed()
	{
		// Releases every waiter, then clears the field so the next Cancel creates a fresh pause.
		_queueIsIdleTcs?.TrySetResult(Unit.Nothing);
		_queueIsIdleTcs = null;
	}
	
	private bool IsBundleProcessing(string bundleId) => _bundleDownloadDictionary.ContainsKey(bundleId);
	
	/// <summary>
	/// A canceled source is replaced so new downloads are not aborted at once; stop then start
	/// restarts the countdown from zero.
	/// </summary>
	private void Reset()
	{
		if (_downloadCts.IsCancellationRequested)
		{
			_downloadCts = new CancellationTokenSource();
		}

		_queueIsIdleTimer.Stop();
		_queueIsIdleTimer.Start();
	}
	
	/// <summary>
	/// An existing pending task is kept so all waiters share one pause.
	/// </summary>
	private void Cancel()
	{
		_downloadCts.Cancel();

		_queueIsIdleTimer.Stop();
		if (_queueIsIdleTcs == null)
		{
			_queueIsIdleTcs = new TaskCompletionSource<Unit>();
		}
	}
}
}
