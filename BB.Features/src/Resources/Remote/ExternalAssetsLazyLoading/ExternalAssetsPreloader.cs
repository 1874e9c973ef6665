/*
 * Starts the automatic external-asset download once the auth scope is built, if settings enable
 * it, and cancels that run on Dispose through its own token source.
 */
using System;
using System.Threading;
using BB.Features.Composition.Infra;

namespace BB.Features.Resources.Remote.ExternalAssetsLazyLoading
{
internal class ExternalAssetsPreloader : IAuthScopeInitializer, IDisposable
{
	private readonly IExternalAssetsLazyLoader _externalAssetsLoader;
	private readonly CancellationTokenSource _stopCts;

	public ExternalAssetsPreloader(IExternalAssetsLazyLoader externalAssetsLoader, IExternalAssetsPreloaderSettings externalAssetsPreloaderSettings)
	{
		_externalAssetsLoader = externalAssetsLoader;
		_stopCts = new CancellationTokenSource();
		
		if (externalAssetsPreloaderSettings.IsEnabled)
		{
			PreloadAssets();
		}
	}

	public void Dispose()
	{
		_stopCts.Cancel();
		_stopCts.Dispose();
	}

	/// <summary>
	/// Fire-and-forget: the boolean from LoadAsync is discarded.
	/// </summary>
	private async void PreloadAssets()
	{
		await _externalAssetsLoader.LoadAsync(_stopCts.Token);
	}
}
}
