/*
 * Registers a remote download bundle per quest image path, building its URL from dynamic config
 * and the screen height. The asset base path is computed once in the constructor.
 * RegisterQuestImage then adds a bundle to the repository only when none exists for that id, so
 * repeated calls for the same path are ignored.
 */
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources.Remote.Update;
using DynamicConfig;
using RemoteResources;

namespace BB.Features.Quests
{
    public class QuestMainImageRegistrar : IQuestMainImageRegistrar
    {
        private readonly IRemoteResourceDownloadQueue _downloadQueue;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;
        private readonly string _assetsPath;

        public QuestMainImageRegistrar(IRemoteResourceDownloadQueue downloadQueue, RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IDynamicConfig dynamicConfig, ScreenSettings screenSettings, IRemoteResourceSynchronizationContext synchronizationContext)
        {
            _downloadQueue = downloadQueue;
            _bundleRepository = bundleRepository;
            _synchronizationContext = synchronizationContext;

            // Replaces the "{resolution}" placeholder with the screen height. For example, a
            // height of 1080 and a path part "/quests/{resolution}" give "/quests/1080" appended
            // to the asset root URL. Config changes after construction are not picked up.
            string resolutionHeight = screenSettings.ResolutionHeight.ToString(), assetRootUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url"), urlPart = dynamicConfig.Get<string>("stage_data:quest_images_path").Replace("{resolution}", resolutionHeight);

            _assetsPath = assetRootUrl + urlPart;
        }

        public void RegisterQuestImage(string path)
        {
            // Repository lookup and insertion happen inside the resource synchronization scope,
            // which is disposed on exit.
            using (_synchronizationContext.CreateResources(-1))
            {
                // The image path itself serves as both the bundle id and the package id.
                var packageId = path;
                var bundle = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(packageId);

                if (bundle == null)
                {
                    var assetUri = AdaptAssetPath(path);

                    // The URL factory ignores its arguments and always returns the single URI
                    // computed above.
                    var builder = new RemoteResourceBundleBuilder(packageId,
                        (p, v, n) => assetUri, x => x);

                    bundle = builder.WithPackage(packageId, "none").Build();
                    _bundleRepository.AddBundles(bundle);
                }
            }
        }

        /// <summary>
        /// For example, "quest_12" maps to _assetsPath + "/quest_12/package.bip".
        /// </summary>
        private string AdaptAssetPath(string assetPart)
        {
            return _assetsPath + "/" + assetPart + "/package.bip";
        }
    }
}
