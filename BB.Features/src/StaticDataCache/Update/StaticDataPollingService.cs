/*
 * Repeatedly waits a configured interval and then runs a static-data update, from construction
 * until disposal. Polling starts in the constructor, and only when updates are enabled. Dispose
 * cancels the token, which ends the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Composition.Infra;
using BB.Features.Utils;

namespace BB.Features.StaticDataCache.Update
{
	public class StaticDataPollingService : IAuthScopeInitializer, IDisposable
	{
		private readonly IStaticDataUpdater _updater;
		private readonly ITaskService _taskService;
		private readonly TimeSpan _pollingInterval;
		private readonly CancellationTokenSource _disposeTokenSource;

		public StaticDataPollingService(IStaticDataUpdater updater, IStaticDataUpdateSettings settings, ITaskService taskService)
		{
			_updater = updater;
			_taskService = taskService;
			_disposeTokenSource = new CancellationTokenSource();
			if (settings.UpdateEnabled)
			{
				_pollingInterval = TimeSpan.FromMilliseconds(settings.PollingIntervalMilliseconds);
				StartPolling(_disposeTokenSource.Token);
			}
		}

		public void Dispose()
		{
			_disposeTokenSource.Cancel();
			_disposeTokenSource.Dispose();
		}

		/// <summary>
		/// Fire-and-forget. The cancellation exception is swallowed only when this service's own
		/// token caused it.
		/// </summary>
		private async void StartPolling(CancellationToken token)
		{
			try
			{
				await PollAsync(token);
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested) { }
		}

		private async Task PollAsync(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				// The first update runs one full interval after construction, not immediately.
				await _taskService.DelayAsync(_pollingInterval, token);
				// Rechecking after the delay keeps an update from starting once disposal has
				// begun.
				if (!token.IsCancellationRequested)
				{
					await _updater.UpdateAsync(token);
				}
			}
		}
	}
}
