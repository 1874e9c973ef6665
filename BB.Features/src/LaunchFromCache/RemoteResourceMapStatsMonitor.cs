/*
 * Keeps the remote resource map's freshness and error state in persisted settings: the last update
 * time as UTC ticks and a flag for relevant errors. OnMapUpdated and OnVersionVerified stamp the
 * current time and clear the flag. The error handler's ErrorHandled event sets the flag for a
 * fixed set of error codes. The monitor subscribes to that event only when loading the map from
 * cache is enabled, and Dispose removes the handler.
 */
using System;
using System.Collections.Generic;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using BB.Features.Composition.Infra;
using BB.Utils;

namespace BB.Features.LaunchFromCache 
{
	public sealed class RemoteResourceMapStatsMonitor : IRemoteResourceMapObserver, IRemoteResourceMapStatsProvider, IAuthScopeInitializer, IDisposable
	{
		public RemoteResourceMapStatsMonitor(
			ApplicationSetttingsProvider applicationSettingsProvider,
			Resources.Remote.IRemoteResourceErrorHandler errorHandler,
			ApplicationSettings applicationSettings,
			ILaunchFromCacheSettings settings)
		{
			_errorHandler = errorHandler;
			_applicationSettings = applicationSettings;
			
			// With the default of 0 ticks, GetLastUpdateTime returns DateTime.MinValue until the
			// first update.
			_lastResourceUpdateTime = applicationSettingsProvider.GetOrCreateProperty(LastUpdateTimeStorageKey, 0L);
			_remoteResourceErrorsOccurred = applicationSettingsProvider.GetOrCreateProperty(ErrorsOccurredStorageKey, false);

			if (settings.RemoteAssetsMapFromCacheEnabled)
			{
				// If caching is off, this instance never sets the flag, but it still reads any
				// stored value and clears it on update.
				_errorHandler.ErrorHandled += OnErrorHandled;
			}
		}
		
		public void OnMapUpdated()
		{
			_lastResourceUpdateTime.Value = DateTime.UtcNow.Ticks;
			// Only a real map update marks the map as downloaded for the version. Verification
			// just refreshes the timestamp and clears errors.
			_applicationSettings.ResourceMapDownloadedForVersion.Value = true;
			ClearErrors();
		}

		public void OnVersionVerified()
		{
			_lastResourceUpdateTime.Value = DateTime.UtcNow.Ticks;
			ClearErrors();
		}
		
		public DateTime GetLastUpdateTime()
		{
			return new DateTime(_lastResourceUpdateTime, DateTimeKind.Utc);
		}

		public bool DidErrorsOccur()
		{
			// The lock keeps flag writes from the error event apart from reads and clears.
			lock (_propertyLock)
			{
				return _remoteResourceErrorsOccurred.Value;
			}
		}

		public void Dispose()
		{
			_errorHandler.ErrorHandled -= OnErrorHandled;
		}

		private void OnErrorHandled(ReportableError error)
		{
			// Any code outside the set leaves the flag as it was. For example, error 15004 sets it
			// and most other codes do not.
			if (!ErrorCodes.Contains(error.ErrorCode))
			{
				return;
			}
			
			lock (_propertyLock)
			{
				_remoteResourceErrorsOccurred.Value = true;
			}
		}

		private void ClearErrors()
		{
			lock (_propertyLock)
			{
				_remoteResourceErrorsOccurred.Value = false;
			}
		}

		private const string LastUpdateTimeStorageKey = "RemoteResourceMapStatsLastUpdateTime";
		private const string ErrorsOccurredStorageKey = "RemoteResourceMapStatsErrorsOccurred";

		/// <summary>
		/// Error codes that count as remote resource map failures.
		/// </summary>
		private static readonly HashSet<int> ErrorCodes = new HashSet<int> { 15004, 20100, 15010, 15011 };

		private readonly Resources.Remote.IRemoteResourceErrorHandler _errorHandler;
		private readonly ApplicationSettings _applicationSettings;
		
		private readonly SettingProperty<long> _lastResourceUpdateTime;
		private readonly SettingProperty<bool> _remoteResourceErrorsOccurred;
		
		private readonly object _propertyLock = new object();
	}
}
