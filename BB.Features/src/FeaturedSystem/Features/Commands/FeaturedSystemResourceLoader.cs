/*
 * Declares asynchronous view-creation contracts and a loader contract, each reporting its outcome
 * in an OperationResult. ICreateFeaturedSystemViewCommand builds an IContentView from a
 * RenderingModel, a feature context and a binding error handler. IFeaturedViewProvider resolves a
 * view from a rendering model, an asset model, or an asset string with its type.
 */
using BB.Assets;
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem.Features.Commands
{
    public interface ICreateFeaturedSystemViewCommand
    {
        Task<OperationResult<IContentView>> ExecuteAsync(RenderingModel renderingModel, IFeatureContext featureContext, IBindingErrorHandler bindingErrorHandler, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Features.Content
{
    public interface IFeaturedViewProvider
    {
        Task<OperationResult<IContentView>> GetAsync(RenderingModel renderingModel, System.Threading.CancellationToken token);
        Task<OperationResult<IContentView>> GetAsync(AssetModel assetModel, System.Threading.CancellationToken token);
        Task<OperationResult<IContentView>> GetAsync(string asset, FeatureAssetType assetType, System.Threading.CancellationToken token);

    }

    public interface IFeaturedViewLoader
    {
        /// <summary>
        /// CanLoad lets a caller test an asset type before using the loader. PreloadAsync and
        /// LoadAsync take a cancellation token, while Create is synchronous and takes none.
        /// </summary>
        bool CanLoad(FeatureAssetType type);
        Task<OperationResult<bool>> PreloadAsync(string asset, FeatureAssetType assetType, System.Threading.CancellationToken token);

        OperationResult<IContentView> Create(string asset, FeatureAssetType assetType);
        Task<OperationResult<IContentView>> LoadAsync(string asset, FeatureAssetType assetType, System.Threading.CancellationToken cancellationToken);
    }
}
