/*
 * Downloads every package bundle whose attribute is flagged for automatic download at a specific
 * checkpoint, retrying the ones that fail. LoadAsync asks the registry for matching bundle ids and
 * hands them to RepeatableLoadAsync. That method runs passes of LoadInternalAsync, which loads
 * bundles one at a time through the lazy assets loader and collects the failures. Only the failed
 * bundles go into the next pass, after a RetryInterval wait on the frame-driven timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.LazyLoading;
using Core.Utils;
using Monosyne;
using PackageAttributes;

namespace BB.Features.Resources.Remote.ExternalAssetsLazyLoading
{
internal class ExternalAssetsLazyLoader : IExternalAssetsLazyLoader
{
	/// <summary>
	/// Bit mask tested against the package's checkpoint flags.
	/// </summary>
	private const int PackagesLoadedCheckpoint = 8;

	private readonly IPackageListRegistry _packageListRegistry;
	private readonly ILazyAssetsLoader _assetsLoader;
	private readonly ILazyAssetsLoadingSettings _lazyAssetsLoadingSettings;
	private readonly IFramePulse _framePulse;
	
	public ExternalAssetsLazyLoader(IPackageListRegistry packageListRegistry, ILazyAssetsLoader assetsLoader, ILazyAssetsLoadingSettings lazyAssetsLoadingSettings, IFramePulse framePulse)
	{
		_packageListRegistry = packageListRegistry;
		_assetsLoader = assetsLoader;
		_lazyAssetsLoadingSettings = lazyAssetsLoadingSettings;
		_framePulse = framePulse;
	}

	#region IExternalAssetsLazyLoader

	public async Task<bool> LoadAsync(CancellationToken cancellationToken)
	{
		try
		{
			// An OperationCanceledException from any pass or retry wait ends the whole run with
			// false instead of propagating.
			return await RepeatableLoadAsync(_packageListRegistry.GetBundles(AutoDownloadBundleSelector), _lazyAssetsLoadingSettings.RetryCount, cancellationToken);
		}
		catch (OperationCanceledException)
		{
			return false;
		}
	}

	#endregion

	/// <summary>
	/// The checkpoint must have this bit set and AutoDownload must be true; for example, a
	/// checkpoint of 12 (8|4) passes and 4 does not.
	/// </summary>
	private static bool AutoDownloadBundleSelector(PackageAttribute item) =>
		((int) item.Checkpoint & PackagesLoadedCheckpoint) != 0 && item.AutoDownload;

	/// <summary>
	/// retries counts extra passes: with 2, up to three passes run (2, 1, 0). Returns true once a
	/// pass leaves nothing failed, false once the count goes below zero, and false at once for a
	/// negative count.
	/// </summary>
	private async Task<bool> RepeatableLoadAsync(IEnumerable<string> bundles, int retries, CancellationToken cancellationToken)
	{
		while (retries >= 0)
		{
			var unprocessedBundles = await LoadInternalAsync(bundles, cancellationToken);

			if (unprocessedBundles.Any())
			{
				bundles = unprocessedBundles;
				retries--;
				
				await GameTimer.Wait(_lazyAssetsLoadingSettings.RetryInterval, _framePulse, cancellationToken);
			}
			else
			{
				return true;
			}
		}

		return false;
	}

	private async Task<List<string>> LoadInternalAsync(IEnumerable<string> bundles, CancellationToken cancellationToken)
	{
		var unprocessedBundles = new List<string>();
		
		foreach (var bundleId in bundles)
		{
			ProcessState processState;

			// A Canceled result is retried at once for the same bundle; the loop ends only on
			// another state.
			do
			{
				processState = await _assetsLoader.LoadAsync(bundleId, cancellationToken)
				                                  .WithFastCancellation(cancellationToken);
			}
			while (processState == ProcessState.Canceled);

			// Only Failed carries a bundle into the next pass; Downloaded and any other
			// non-Canceled state count as done.
			if (processState == ProcessState.Failed)
			{
				unprocessedBundles.Add(bundleId);
			}
		}

		return unprocessedBundles;
	}
}
}
