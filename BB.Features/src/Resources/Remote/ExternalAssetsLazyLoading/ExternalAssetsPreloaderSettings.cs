/*
 * Reads the automatic-download switch and the queue idle timeout in milliseconds from dynamic
 * config once, at construction.
 */
using DynamicConfig;

namespace BB.Features.Resources.Remote.ExternalAssetsLazyLoading
{
internal class ExternalAssetsPreloaderSettings : IExternalAssetsPreloaderSettings
{
	public ExternalAssetsPreloaderSettings(IDynamicConfig dynamicConfig)
	{
		IsEnabled = dynamicConfig.Get<bool>("external_assets_automatic_download:enabled");
		QueueIdleTimeoutMs = dynamicConfig.Get<int>("external_assets_automatic_download:queue_idle_timeout_ms");
	}
	public bool IsEnabled { get; }

	public int QueueIdleTimeoutMs { get; }
}
}
