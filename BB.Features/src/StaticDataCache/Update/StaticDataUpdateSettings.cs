/*
 * Reads, at construction, whether static-data polling is enabled and its interval in milliseconds
 * from dynamic config. The interval is used only when polling is enabled.
 */
using DynamicConfig;

namespace BB.Features.StaticDataCache.Update
{
	public class StaticDataUpdateSettings : IStaticDataUpdateSettings
	{
		public StaticDataUpdateSettings(IDynamicConfig dynamicConfig)
		{
			UpdateEnabled = dynamicConfig.Get<bool>("static_data_update:enabled");
			PollingIntervalMilliseconds = dynamicConfig.Get<int>("static_data_update:polling_interval_ms");
		}

		public bool UpdateEnabled { get; }
		public int PollingIntervalMilliseconds { get; }
	}
}
