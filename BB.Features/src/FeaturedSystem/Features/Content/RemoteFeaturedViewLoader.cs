/*
 * Loads featured views of the Remote asset type through the shared base loader. The asset string
 * is used unchanged as the resource path, so the asset must already hold that path.
 */
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using Core;

namespace BB.Features.FeaturedSystem.Features.Content
{
    internal class RemoteFeaturedViewLoader : FeaturedViewLoaderBase
    {
        public RemoteFeaturedViewLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IUiFactory uiFactory,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler) : base(downloadRemoteResourceCommand, uiFactory, createResourceCommand, errorHandler)
        {
        }

        public override bool CanLoad(FeatureAssetType type)
        {
            return type == FeatureAssetType.Remote;
        }

        protected override string GetPath(string asset)
        {
            // No bundle is registered here, unlike in the marketing loader.
            return asset;
        }
    }
}
