/*
 * Reads the retry count and retry interval for lazy asset loading from dynamic config at
 * construction; an interval of 1500 ms becomes a 1.5-second TimeSpan.
 */
using System;
using DynamicConfig;

namespace BB.Features.Resources.Remote.LazyLoading
{
public class LazyAssetsLoadingSettings : ILazyAssetsLoadingSettings
{
	public LazyAssetsLoadingSettings(IDynamicConfig dynamicConfig)
	{
		var retryCount = dynamicConfig.Get<int>("lazy_assets_loading:retry_count");
		var retryIntervalMs = dynamicConfig.Get<int>("lazy_assets_loading:retry_interval_ms");
		
		RetryCount = retryCount;
		RetryInterval = TimeSpan.FromMilliseconds(retryIntervalMs); 
	}

	public int RetryCount { get; }

	public TimeSpan RetryInterval { get; }
}
}
