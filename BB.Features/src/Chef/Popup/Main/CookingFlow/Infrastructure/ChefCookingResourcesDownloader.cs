/*
 * Pre-downloads the bundles a dish needs before cooking. It gathers paths from every registered
 * paths provider, turns them into content keys and loads them at high priority through a loader
 * built for that key set. When a download fails without being cancelled, the error handler reports
 * it.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure {
    using System;
    using System.Threading.Tasks;
    using BB.Assets;
    using Controllers;
    using Features.Chef.Domain.Models;
    using Features.Chef.Infrastructure;
    using Features.Resources.Remote.Models;
    using System.Threading;
    using System.Linq;

    internal class ChefCookingResourcesDownloader : IChefCookingResourcesDownloader
    {
        private readonly IChefCookingResourcesPathsProvider[] _cookingResourcesPathsProviders;
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefCookingResourcesDownloaderErrorHandler _errorHandler;

        public ChefCookingResourcesDownloader(
            IChefCookingResourcesPathsProvider[] cookingResourcesPathsProviders,
            Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
            IChefCookingResourcesDownloaderErrorHandler errorHandler)
        {
            _cookingResourcesPathsProviders = cookingResourcesPathsProviders;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _errorHandler = errorHandler;
        }

        public async Task<bool> DownloadAsync(DishModel dish, IViewContext viewContext, CancellationToken token)
        {
            // Providers that yield nothing for this dish add no keys; if no provider yields
            // anything, the array is empty.
            var bundleIds = _cookingResourcesPathsProviders.SelectMany(p => p.GetPaths(dish)).Select(b => b.GetContentNodeKey()).ToArray();

            var isDownloadingSucceeded = await _chefAssetLoaderFactory(bundleIds).LoadAssetsAsync(DownloadSettings.WithHighPriority, token);
            // A failure caused by cancellation is not reported, so the error popup appears only
            // for failures while the token is still active.
            if (!isDownloadingSucceeded && !token.IsCancellationRequested)
            {
                await _errorHandler.HandleAsync(dish, bundleIds, viewContext, token);
            }

            // The raw result is returned even after the error handler has run, so callers still
            // see false on failure.
            return isDownloadingSucceeded;
        }
    }
}
