/*
 * Persists the ANR reporting options through a PropertyProvider, with one SettingProperty per
 * option under a fixed string key. Getters and setters go straight to those properties, so reads
 * return the stored value and writes store it. TimeToWait is kept as whole milliseconds and
 * converted on every access. The initializer fills this class from dynamic config, and
 * AnrReportingSettingsUtils builds one outside the container.
 */
using System;
using BB.Features.Settings;

namespace BB.Features.ANRs.Settings
{
	public class StoredAnrReportingSettings : IStoredAnrReportingSettings
	{
		/// <summary>
		/// Passed as the fallback when the time-to-wait property is created; it matches the
		/// dynamic-config default.
		/// </summary>
		private const int DefaultTimeToWaitMs = 4000;
		private const int DefaultMaxSymbolsCount = 5000;

		/// <summary>
		/// These strings identify each value in storage, so a value stored under an old key is not
		/// read after a rename.
		/// </summary>
		private const string IsEnabledKey = "AnrReportingEnabled";
		private const string UseDaemonThreadKey = "AnrReportingUseDaemonThread";
		private const string TimeToWaitKey = "AnrReportingTimeToWaitMs";
		private const string ShouldReportFromBackgroundThreadKey = "AnrReportingShouldReportFromBackgroundThread";
		private const string ShouldReportClientLogsSeparatelyKey = "AnrReportingShouldReportClientLogsSeparately";
		private const string ShouldAttachClientLogsToAnrKey = "AnrReportingShouldAttachClientLogsToAnr";
		private const string AttachedClientLogsMaxSymbolsCountKey = "AnrReportingClientLogsMaxSymbolsCount";
		
		private readonly SettingProperty<bool> _isEnabledSetting;
		private readonly SettingProperty<bool> _useDaemonThreadSetting;
		private readonly SettingProperty<bool> _shouldReportClientLogsSeparatelySetting;
		private readonly SettingProperty<bool> _shouldReportFromBackgroundThreadSetting;
		private readonly SettingProperty<bool> _shouldAttachClientLogsToAnrSetting;
		private readonly SettingProperty<int> _attachedClientLogsMaxSymbolsCountSetting;
		private readonly SettingProperty<int> _timeToWaitSetting;
		
		/// <summary>
		/// Each option is fetched or created with its own default; no call depends on another, so
		/// their order does not matter.
		/// </summary>
		public StoredAnrReportingSettings(PropertyProvider propertyProvider)
		{
			_isEnabledSetting = propertyProvider.GetOrCreateProperty(IsEnabledKey, false);
			_useDaemonThreadSetting = propertyProvider.GetOrCreateProperty(UseDaemonThreadKey, false);
			_timeToWaitSetting = propertyProvider.GetOrCreateProperty(TimeToWaitKey, DefaultTimeToWaitMs);
			_shouldReportFromBackgroundThreadSetting = propertyProvider.GetOrCreateProperty(ShouldReportFromBackgroundThreadKey, false);
			_shouldReportClientLogsSeparatelySetting = propertyProvider.GetOrCreateProperty(ShouldReportClientLogsSeparatelyKey, false);
			_shouldAttachClientLogsToAnrSetting = propertyProvider.GetOrCreateProperty(ShouldAttachClientLogsToAnrKey, false);
			_attachedClientLogsMaxSymbolsCountSetting = propertyProvider.GetOrCreateProperty(AttachedClientLogsMaxSymbolsCountKey, DefaultMaxSymbolsCount);
		}
		
		public bool IsEnabled
		{
			get => _isEnabledSetting.Value;
			set => _isEnabledSetting.Value = value;
		}

		public bool UseDaemonThread
		{
			get => _useDaemonThreadSetting.Value;
			set => _useDaemonThreadSetting.Value = value;
		}

		public TimeSpan TimeToWait
		{
			// Stored milliseconds are turned back into a TimeSpan on each read, so 4000 gives 4 s.
			get => TimeSpan.FromMilliseconds(_timeToWaitSetting.Value);
			// The cast truncates, so 1500.7 ms is stored as 1500; spans beyond about 24.8 days
			// exceed int milliseconds and do not round-trip.
			set => _timeToWaitSetting.Value = (int) value.TotalMilliseconds;
		}
		
		public bool ShouldReportClientLogsSeparately
		{
			get => _shouldReportClientLogsSeparatelySetting.Value;
			set => _shouldReportClientLogsSeparatelySetting.Value = value;
		}

		public bool ShouldReportFromBackgroundThread
		{
			get => _shouldReportFromBackgroundThreadSetting.Value;
			set => _shouldReportFromBackgroundThreadSetting.Value = value;
		}
		
		public bool ShouldAttachClientLogsToAnr
		{
			get => _shouldAttachClientLogsToAnrSetting.Value;
			set => _shouldAttachClientLogsToAnrSetting.Value = value;
		}
		
		public int AttachedClientLogsMaxSymbolsCount
		{
			get => _attachedClientLogsMaxSymbolsCountSetting.Value;
			set => _attachedClientLogsMaxSymbolsCountSetting.Value = value;
		}
	}
}
