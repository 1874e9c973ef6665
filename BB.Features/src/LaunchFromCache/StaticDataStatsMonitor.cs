/*
 * Keeps the same kind of persisted state for static data: last update ticks and an error flag.
 * Both OnUpdated and OnVersionVerified stamp the current time, mark static data as verified for
 * the version and clear the flag. As an error reporter, ReportAsync sets the flag when static-data
 * caching is enabled and the error code is in the fixed set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using BB.Utils;

namespace BB.Features.LaunchFromCache 
{
	public sealed class StaticDataStatsMonitor : IStaticDataObserver, IStaticDataStatsProvider, IErrorReporter
	{
		public StaticDataStatsMonitor(ApplicationSetttingsProvider applicationSettingsProvider, ApplicationSettings applicationSettings,
			ILaunchFromCacheSettings settings)
		{
			_applicationSettings = applicationSettings;
			_settings = settings;
			
			// A stored value of 0 ticks makes GetLastUpdateTime return DateTime.MinValue until an
			// update happens.
			_lastUpdateTime = applicationSettingsProvider.GetOrCreateProperty(LastUpdateTimeStorageKey, 0L);
			_errorsOccurred = applicationSettingsProvider.GetOrCreateProperty(ErrorsOccurredStorageKey, false);
		}

		public void OnUpdated()
		{
			_lastUpdateTime.Value = DateTime.UtcNow.Ticks;
			_applicationSettings.StaticDataVerifiedForVersion.Value = true;
			ClearErrors();
		}

		public void OnVersionVerified()
		{
			_lastUpdateTime.Value = DateTime.UtcNow.Ticks;
			_applicationSettings.StaticDataVerifiedForVersion.Value = true;
			ClearErrors();
		}

		public DateTime GetLastUpdateTime()
		{
			return new DateTime(_lastUpdateTime, DateTimeKind.Utc);
		}
		
		public bool DidErrorsOccur()
		{
			lock (_propertyLock)
			{
				return _errorsOccurred.Value;
			}
		}
		/// <summary>
		/// The caching setting is checked on every report, and the method completes synchronously.
		/// Example: code 16300 with caching enabled sets the flag, while the same code with caching
		/// disabled changes nothing.
		/// </summary>
		public Task ReportAsync(ReportableError error)
		{
			if (_settings.StaticDataFromCacheEnabled && ErrorCodes.Contains(error.ErrorCode))
			{
				lock (_propertyLock)
				{
					_errorsOccurred.Value = true;
				}
			}

			return Task.CompletedTask;
		}
		
		/// <summary>
		/// Nothing is reported from cache; the method returns a completed task.
		/// </summary>
		public Task ReportFromCacheAsync()
		{
			return Task.CompletedTask;
		}

		private void ClearErrors()
		{
			// Clears under the same lock that ReportAsync uses to set the flag.
			lock (_propertyLock)
			{
				_errorsOccurred.Value = false;
			}
		}

		private const string LastUpdateTimeStorageKey = "StaticDataStatsLastUpdateTime";
		private const string ErrorsOccurredStorageKey = "StaticDataStatsErrorsOccurred";

		/// <summary>
		/// Error codes that count as static data failures.
		/// </summary>
		private static readonly HashSet<int> ErrorCodes = new HashSet<int> { 16300, 16301, 109002, 684, 16302 };

		private readonly ApplicationSettings _applicationSettings;
		private readonly ILaunchFromCacheSettings _settings;
		
		private readonly SettingProperty<long> _lastUpdateTime;
		private readonly SettingProperty<bool> _errorsOccurred;
		
		private readonly object _propertyLock = new object();
	}
}
