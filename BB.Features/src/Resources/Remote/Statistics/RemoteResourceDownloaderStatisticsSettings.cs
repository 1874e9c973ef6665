/*
 * Reads the download-statistics switch from dynamic config once, at construction; instances keep
 * that value.
 */
using DynamicConfig;

namespace BB.Features.Resources.Remote.Statistics
{
internal class RemoteResourceDownloaderStatisticsSettings : IRemoteResourceDownloaderStatisticsSettings
{
	public RemoteResourceDownloaderStatisticsSettings(IDynamicConfig dynamicConfig)
	{
		Enabled = dynamicConfig.Get<bool>("remote_assets:enabled_statistics");
	}

	public bool Enabled { get; }
}
}
