/*
 * Loads marketing and other-type featured views from remote resource bundles. Before each preload
 * or load, it makes sure a bundle keyed by the asset's featured bundle id is registered. When none
 * exists, it builds one whose URI comes from the marketing or promo resolver. Download and
 * creation are then left to the base loader, using the asset's featured scene path. Create is not
 * overridden, so creating a view synchronously registers no bundle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using Core;
using RemoteResources;

namespace BB.Features.FeaturedSystem.Features.Content
{
    internal class FeaturedViewLoader : FeaturedViewLoaderBase
    {
        private readonly IFeaturedSystemUriResolver _uriResolver;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;

        public FeaturedViewLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IUiFactory uiFactory,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IFeaturedSystemUriResolver uriResolver,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IRemoteResourceSynchronizationContext synchronizationContext)
                : base(downloadRemoteResourceCommand, uiFactory, createResourceCommand, errorHandler)
        {
            _uriResolver = uriResolver;
            _bundleRepository = bundleRepository;
            _synchronizationContext = synchronizationContext;
        }

        public override bool CanLoad(FeatureAssetType type) => type == FeatureAssetType.Marketing || type == FeatureAssetType.Other;

        public override Task<OperationResult<bool>> PreloadAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            // The bundle is registered before the base download starts, so it is already in the
            // repository when the download runs.
            PrepareBundleId(asset, assetType);
            return base.PreloadAsync(asset, assetType, token);
        }

        public override Task<OperationResult<IContentView>> LoadAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            PrepareBundleId(asset, assetType);
            return base.LoadAsync(asset, assetType, token);
        }

        protected override string GetPath(string asset)
        {
            return FeaturedSystemHelper.AsFeaturedScene(asset);
        }

        private void PrepareBundleId(string asset, FeatureAssetType type)
        {
            var bundleId = FeaturedSystemHelper.AsFeaturedAssetBundleId(asset);

            // The lookup and the add run inside one synchronization-context scope. That scope is
            // disposed when the block ends, even if building throws.
            using (_synchronizationContext.CreateResources(-1))
            {
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);
                // An existing bundle is reused as is, so repeated calls for the same asset keep
                // the URI resolved on the first call.
                if (bundle == null)
                {
                    var resolvingSchema = ResolveAssetUri(asset, type);
                    // The URI function ignores its three arguments and returns the URI resolved
                    // above for every request.
                    var builder = new RemoteResourceBundleBuilder(bundleId, (p, v, n) => resolvingSchema, x => x)
                        .WithPackage(bundleId, "none");

                    bundle = builder.Build();
                    _bundleRepository.AddBundles(bundle);
                }
            }
        }

        private string ResolveAssetUri(string asset, FeatureAssetType assetType)
        {
            switch (assetType)
            {
                case FeatureAssetType.Other:
                    return _uriResolver.ResolvePromoAsset(asset);
                case FeatureAssetType.Marketing:
                    return _uriResolver.ResolveMarketingAsset(asset);
                // Reached only when PreloadAsync or LoadAsync is called with a type that CanLoad
                // rejects. The exception then escapes from PrepareBundleId before any download.
                default:
                    throw new ArgumentException($"Asset[{asset}] of type[{assetType}] is not supported");
            }
        }
    }
}
