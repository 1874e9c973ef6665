/*
 * Creates a content view synchronously from an asset that is expected to be preloaded already. A
 * RenderingModel with an AssetModel, or an AssetModel on its own, goes to the asset-view command.
 * A bare asset string and type goes to the first featured view loader that accepts the type. If no
 * loader accepts it, an error is reported and an empty result is returned.
 */
using BB.Assets;
using BB.Features.Assets.Commands;
using BB.Features.Assets.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem.Features.Content
{
    public class CreatePreloadedFeaturedViewCommand : ICreatePreloadedFeaturedViewCommand
    {
        private readonly ICreatePreloadedAssetViewCommand _createPreloadedAssetViewCommand;
        private readonly IFeaturedViewLoader[] _featuredViewLoaders;
        private readonly IErrorHandler _errorHandler;

        public CreatePreloadedFeaturedViewCommand(ICreatePreloadedAssetViewCommand createPreloadedAssetViewCommand,
            IFeaturedViewLoader[] featuredViewLoaders,
            IErrorHandler errorHandler)
        {
            _createPreloadedAssetViewCommand = createPreloadedAssetViewCommand;
            _featuredViewLoaders = featuredViewLoaders;
            _errorHandler = errorHandler;
        }

        public OperationResult<IContentView> Execute(RenderingModel preloadedRenderingModel)
        {
            // The AssetModel takes precedence; the Asset string and AssetType are used only when
            // it is null.
            if (preloadedRenderingModel.AssetModel == null)
            {
                return Execute(preloadedRenderingModel.Asset, preloadedRenderingModel.AssetType);
            }

            return Execute(preloadedRenderingModel.AssetModel);
        }

        public OperationResult<IContentView> Execute(AssetModel preloadedAssetModel)
        {
            return _createPreloadedAssetViewCommand.Execute(preloadedAssetModel);
        }

        public OperationResult<IContentView> Execute(string preloadedAsset, FeatureAssetType assetType)
        {
            // Loaders are tried in array order, so when two accept the same type the earlier one
            // wins.
            foreach (var loader in _featuredViewLoaders)
            {
                if (loader.CanLoad(assetType))
                {
                    return loader.Create(preloadedAsset, assetType);
                }
            }

            HandleLoaderNotResolvedError(preloadedAsset);
            return new OperationResult<IContentView>();
        }

        private void HandleLoaderNotResolvedError(string asset)
        {
            // The error context gets an empty path because no loader was found to turn the asset
            // into one.
            var error = new ReportableError(Errors.FeaturedSystemResourcesNotLoaded, "Failed to resolve resource loader")
            {
                ErrorContext = new FeaturedViewErrorContext(asset, string.Empty)
            };
            _errorHandler.Handle(error);
        }
    }
}
