/*
 * Fetches newer static data from the provider and stores it, allowing one update at a time.
 * UpdateAsync guards the work with a one-slot semaphore and reports unexpected errors under code
 * 109001. UpdateStaticDataAsync sends the local version and last-modified value to the provider.
 * When nothing changed it tells the observer the version is verified. Otherwise it sends an
 * updating event, saves the data through the storage facade, notifies the observer and remembers
 * the new values in memory.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.LaunchFromCache;
using BB.Utils;
using Core.Utils;
using EventStream;
using XLog;

namespace BB.Features.StaticDataCache.Update
{
	public class StaticDataUpdater : IStaticDataUpdater, IDisposable
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StaticDataUpdater));

		private const int UnknownStaticDataErrorCode = 109001;

		private readonly IStaticDataStorageFacade _staticDataStorageFacade;
		private readonly IErrorHandler _errorHandler;
		private readonly IStaticDataObserver _staticDataObserver;
		private readonly IEventStream _eventStream;
		private readonly IStaticDataProvider _staticDataProvider;
		private readonly SemaphoreSlim _staticDataUpdateSemaphore;
		private readonly CancellationTokenSource _disposeTokenSource;
		private readonly CancellationToken _disposeToken;

		/// <summary>
		/// These hold the values last sent to or returned by the provider. They are loaded lazily
		/// from storage while empty.
		/// </summary>
		private string _currentVersion;
		private string _currentLastModified;

		public StaticDataUpdater(
			IStaticDataStorageFacade staticDataStorageFacade,
			IErrorHandler errorHandler,
			IStaticDataObserver staticDataObserver,
			IEventStream eventStream,
			IStaticDataProvider staticDataProvider
		)
		{
			_staticDataStorageFacade = staticDataStorageFacade;
			_errorHandler = errorHandler;
			_staticDataObserver = staticDataObserver;
			_eventStream = eventStream;
			_staticDataProvider = staticDataProvider;
			_staticDataUpdateSemaphore = new SemaphoreSlim(1);
			_disposeTokenSource = new CancellationTokenSource();
			_disposeToken = _disposeTokenSource.Token;
		}

		public void Dispose()
		{
			_staticDataUpdateSemaphore.Dispose();
			_disposeTokenSource.Cancel();
			_disposeTokenSource.Dispose();
		}

		public async Task UpdateAsync(CancellationToken token)
		{
			Log.Info("Starting to update staticData");
			// A call that arrives while an update is running returns here instead of queuing
			// behind it; WaitAsync below still takes the slot.
			if (_staticDataUpdateSemaphore.CurrentCount == 0)
			{
				Log.Warn("Semaphore is already locked");
				return;
			}

			await _staticDataUpdateSemaphore.WaitAsync(token);

			// Releases the semaphore before returning when the token is cancelled right after
			// the wait.
			if (token.IsCancellationRequested)
			{
				// Once the updater is disposed the semaphore is already disposed, so releasing it
				// is skipped.
				if (!_disposeToken.IsCancellationRequested)
				{
					_staticDataUpdateSemaphore.Release();
				}
				return;
			}

			try
			{
				await UpdateStaticDataAsync(token);
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested)
			{
				Log.Info("OperationCanceledException while token cancelled");
			}
			catch (Exception e)
			{
				_errorHandler.Handle(new ReportableError(UnknownStaticDataErrorCode,
					"Unexpected error during static data update", e));
			}

			// The same disposal check applies here: after Dispose, the released semaphore must not
			// be touched.
			if (_disposeToken.IsCancellationRequested)
			{
				return;
			}
			
			_staticDataUpdateSemaphore.Release();
			Log.Info("Finished staticData update");
		}

		private async Task UpdateStaticDataAsync(CancellationToken token)
		{
			var localVersion = GetLocalVersion();
			var staticDataProviderResult = await _staticDataProvider.GetAsync(
				localVersion,
				GetLocalLastModified(),
				token);

			// A cancellation observed after the fetch returns leaves storage and the in-memory
			// values unchanged.
			if (token.IsCancellationRequested)
			{
				return;
			}

			if (!staticDataProviderResult.HasChanges)
			{
				Log.Info($"No changes {localVersion}.");
				_staticDataObserver.OnVersionVerified();
				return;
			}
			
			var staticDataResponse = staticDataProviderResult.Response;

			var remoteVersion = staticDataResponse.version;
			// _currentVersion still holds the previous version at this point, so the event carries
			// old and new versions. The send is not awaited.
			_eventStream.SendAsync(GeneratedEvents.STATIC_DATA_UPDATING(_currentVersion, remoteVersion));

			// Saving and the observer notification run together through TaskUtils.Run with the
			// same token.
			await TaskUtils.Run(() =>
			{
				_staticDataStorageFacade.SaveData(staticDataResponse, staticDataProviderResult.PlainResponse,
					staticDataProviderResult.LastModified);
				_staticDataObserver.OnUpdated();
			}, token);

			// These are updated only after the save completes. If the save throws, the next poll
			// sends the old values again and retries.
			_currentVersion = remoteVersion;
			_currentLastModified = staticDataProviderResult.LastModified;
			Log.Info($"Updated to version {_currentVersion}.");
		}

		private string GetLocalVersion()
		{
			// For example, on the first call _currentVersion is null, so "v5" is read from
			// storage. Later calls reuse "v5" until a successful update replaces it. After a cache
			// invalidation, storage returns an empty string, and that empty value is what gets
			// sent to the provider.
			if (_currentVersion.IsNullOrEmpty())
			{
				_currentVersion = _staticDataStorageFacade.LoadVersion();
			}

			return _currentVersion;
		}

		private string GetLocalLastModified()
		{
			// This follows the same lazy-load rule as the version, so an empty value is re-read
			// from storage on every call.
			if (_currentLastModified.IsNullOrEmpty())
			{
				_currentLastModified = _staticDataStorageFacade.LoadLastModified();
			}

			return _currentLastModified;
		}
	}
}
