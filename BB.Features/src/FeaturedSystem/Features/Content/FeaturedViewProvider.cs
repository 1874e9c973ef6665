/*
 * Resolves a content view asynchronously from a rendering model, an asset model, or an asset name
 * plus type. A rendering model with an asset model goes to the asset-view command. Otherwise the
 * name and type are matched against the injected loaders in array order, and the matching loader's
 * task is returned unawaited. Only the asset-model path reports errors here; the name path adds
 * nothing beyond a log line when no loader matches.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Assets.Commands;
using BB.Features.Assets.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.FeaturedSystem.Features.Content
{
    /// <summary>
    /// Picks how to obtain a view: through the asset-view command when an asset model exists,
    /// otherwise through the first loader accepting the asset type.
    /// </summary>
    public class FeaturedViewProvider : IFeaturedViewProvider
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeaturedViewProvider));
        /// <summary>
        /// Scanned in array order by every name-based lookup; an empty array makes each such lookup
        /// fall through to the logged empty result.
        /// </summary>
        private readonly IFeaturedViewLoader[] _loaders;
        private readonly ICreateAssetViewCommand _createAssetViewCommand;
        private readonly IErrorHandler _errorHandler;

        public FeaturedViewProvider(IFeaturedViewLoader[] loaders,
            ICreateAssetViewCommand createAssetViewCommand,
            IErrorHandler errorHandler)
        {
            _loaders = loaders;
            _createAssetViewCommand = createAssetViewCommand;
            _errorHandler = errorHandler;
        }

        public Task<OperationResult<IContentView>> GetAsync(RenderingModel renderingModel, CancellationToken token)
        {
            // A non-null AssetModel takes precedence, so Asset and AssetType are ignored in that
            // case.
            if (renderingModel.AssetModel == null)
            {
                return GetAsync(renderingModel.Asset, renderingModel.AssetType, token);
            }

            return GetAssetResourceAsync(renderingModel.AssetModel, token);
        }

        public Task<OperationResult<IContentView>> GetAsync(AssetModel assetModel, CancellationToken token)
        {
            return GetAssetResourceAsync(assetModel, token);
        }

        public Task<OperationResult<IContentView>> GetAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            foreach (var loader in _loaders)
            {
                if (loader.CanLoad(assetType))
                {
                    // The loader's task is passed straight through without await, so whatever
                    // failure or cancellation it carries reaches the caller unchanged.
                    return loader.LoadAsync(asset, assetType, token);
                }
            }

            // No loader matched: only logged here, not sent to the error handler, and an empty
            // result is returned.
            Log.Error($"Incompatible FeatureAssetType");
            return Task.FromResult(new OperationResult<IContentView>());
        }

        private async Task<OperationResult<IContentView>> GetAssetResourceAsync(AssetModel assetModel, CancellationToken token)
        {
            var result = await _createAssetViewCommand.ExecuteAsync(assetModel, token);

            // A cancelled result without a requested cancellation counts as a failure and is
            // reported.
            if (result.IsCancelled && !token.IsCancellationRequested)
            {
                // Description fills both the asset and path fields of the error context.
                var error = new ReportableError(Errors.FeaturedSystemResourcesNotLoaded, "Failed to resource creation.")
                {
                    ErrorContext = new FeaturedViewErrorContext(assetModel.Description, assetModel.Description)
                };
                _errorHandler.Handle(error);
            }

            // The command's result is returned as is after any reporting, so callers still see the
            // cancelled state.
            return result;
        }
    }
}
