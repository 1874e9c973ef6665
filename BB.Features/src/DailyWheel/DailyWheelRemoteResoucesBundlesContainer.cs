/*
 * Registers a remote resource bundle for a daily bonus banner, so its package can be fetched from
 * the URI the path resolver builds. The bundle key comes from the resolver's local scene path and
 * the download URI from its asset URI. A bundle is built and added only when the repository has
 * none under that key, so registering one banner repeatedly adds it once.
 */
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using RemoteResources;

namespace BB.Features.DailyWheel
{
    internal class DailyWheelRemoteResoucesBundlesContainer : IDailyWheelRemoteResoucesBundlesContainer
    {
        private readonly IDailyBonusBannerPathResolver _bannerPathResolver;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;

        public DailyWheelRemoteResoucesBundlesContainer(IDailyBonusBannerPathResolver bannerPathResolver,
                                                        RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
                                                        IRemoteResourceSynchronizationContext synchronizationContext)
        {
            _bannerPathResolver = bannerPathResolver;
            _bundleRepository = bundleRepository;
            _synchronizationContext = synchronizationContext;
        }

        /// <summary>
        /// Builds a bundle whose URI callback ignores its three arguments and always returns the
        /// precomputed asset URI. File names pass through unchanged, and one package shares the
        /// bundle id.
        /// </summary>
        private RemoteResourceBundle<string, RemoteResourcePackage> BuildQuestionImageBundleId(string bannerPath)
        {
            var bundleId = GetBannerBundleId(bannerPath);
            var assetUri = _bannerPathResolver.ResolveBannerAssetUri(bannerPath);
            var builder = new RemoteResourceBundleBuilder(
                bundleId,
                (_, __, ___) => assetUri,
                fileName => fileName);

            return builder.WithPackage(bundleId, "none").Build();
        }

        public void RegisterByBannerName(string bannerPath)
        {
            // The lookup and the insertion run inside the synchronization context's resource
            // scope, which is disposed when the block ends.
            using (_synchronizationContext.CreateResources(-1))
            {
                var key = GetBannerBundleId(bannerPath);
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(key);
                if (bundle == null)
                {
                    bundle = BuildQuestionImageBundleId(bannerPath);
                    _bundleRepository.AddBundles(bundle);
                }
            }
        }

        private string GetBannerBundleId(string bannerPath)
        {
            return ResourceMetadataUtils.GetContentNodeKey(_bannerPathResolver.ResolveBannerPath(bannerPath));
        }
    }
}
