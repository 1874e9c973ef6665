/*
 * Preloads content for a rendering model, an asset model, or an asset name plus type, producing a
 * bool result. A rendering model with a non-null asset model goes to the asset preload command,
 * and any result from it other than success is reported. Otherwise the first loader in array order
 * whose CanLoad accepts the type performs the preload. When no loader accepts the type, an error
 * is reported and an empty result is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Assets.Commands;
using BB.Features.Assets.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Features.Content
{
    /// <summary>
    /// Preloads feature content so a view can later be created synchronously.
    /// </summary>
    public class PreloadFeaturedViewCommand : IPreloadFeaturedViewCommand
    {
        private readonly IPreloadAssetViewResourceCommand _preloadAssetViewResourceCommand;
        /// <summary>
        /// Array order decides which loader preloads a type that several loaders accept; an empty
        /// array sends every name-based call to the not-resolved error.
        /// </summary>
        private readonly IFeaturedViewLoader[] _featuredViewLoaders;
        private readonly IErrorHandler _errorHandler;

        public PreloadFeaturedViewCommand(IPreloadAssetViewResourceCommand preloadAssetViewResourceCommand,
            IFeaturedViewLoader[] featuredViewLoaders,
            IErrorHandler errorHandler)
        {
            _preloadAssetViewResourceCommand = preloadAssetViewResourceCommand;
            _featuredViewLoaders = featuredViewLoaders;
            _errorHandler = errorHandler;
        }

        public Task<OperationResult<bool>> ExecuteAsync(RenderingModel renderingModel, CancellationToken token)
        {
            // A non-null AssetModel takes precedence; Asset and AssetType are then not consulted.
            if (renderingModel.AssetModel == null)
            {
                return ExecuteAsync(renderingModel.Asset, renderingModel.AssetType, token);
            }

            return ExecuteAsync(renderingModel.AssetModel, token);
        }

        public async Task<OperationResult<bool>> ExecuteAsync(AssetModel assetModel, CancellationToken token)
        {
            // Awaited here, unlike the loader path, because the result must be inspected before it
            // is returned.
            var preloadResult = await _preloadAssetViewResourceCommand.ExecuteAsync(assetModel, token);
            // Anything but a completed true result is reported, cancellation included, and the
            // result is still returned to the caller.
            if (preloadResult.IsCompletedAndResultTrue())
            {
                return preloadResult;
            }

            // Description fills both the asset and path fields of the error context.
            var error = new ReportableError(Errors.FeaturedSystemResourcesNotLoaded, "Failed to preload resource.")
            {
                ErrorContext = new FeaturedViewErrorContext(assetModel.Description, assetModel.Description)
            };
            _errorHandler.Handle(error);

            return preloadResult;
        }

        public Task<OperationResult<bool>> ExecuteAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            // First matching loader wins, as in the view provider.
            foreach (var loader in _featuredViewLoaders)
            {
                if (loader.CanLoad(assetType))
                {
                    // Returned without await, so reporting of a failed download is left to the
                    // loader rather than added here.
                    return loader.PreloadAsync(asset, assetType, token);
                }
            }

            // Reported, then completed with an empty result rather than throwing.
            HandleLoaderNotResolvedError(asset);
            return Task.FromResult(new OperationResult<bool>());
        }

        private void HandleLoaderNotResolvedError(string asset)
        {
            // The path field is empty because no loader was found to map the asset to one.
            var error = new ReportableError(Errors.FeaturedSystemResourcesNotLoaded, "Failed to resolve resource loader")
            {
                ErrorContext = new FeaturedViewErrorContext(asset, string.Empty)
            };
            _errorHandler.Handle(error);
        }
    }
}
