/*
 * Builds bundle ids and object paths for island, cloud, milestone, loading-fog, background and
 * anchor assets by joining fixed prefixes and bundle names. Fixed bundles are plain
 * concatenations, for example "BB/world/islands/" plus "island_background". Island and cloud
 * bundle ids for a named asset go through ResourceMetadataUtils.GetContentNodeKey. Scene paths
 * append "/scene.object" to a bundle id, and the config file lives inside the background bundle.
 */
using BB.Assets;

namespace BB.Features.Facelift.World.Islands.Common
{
    sealed class IslandAssetPathProvider : IIslandAssetPathProvider
    {
        private const string SceneObjectPath = "/scene.object";
        private const string ConfigPath = "/config.json";
        private const string IslandsBundlePrefix = "BB/world/islands/";
        private const string CloudsBundlePrefix = "BB/world/clouds/";
        private const string MilestonesBundlePrefix = "BB/world/milestones/";
        private const string NotDownloadedBundle = "island_not_downloaded";
        private const string GenericCloudsBundle = "clouds_generic";
        private const string MilestoneBundle = "milestone";
        private const string IslandBackgroundBundle = "island_background";
        private const string IslandAnchorsBundle = "island_anchors";
        
        public string LoadingFogBundleId => IslandsBundlePrefix + NotDownloadedBundle;
        public string GenericCloudsBundleId => CloudsBundlePrefix + GenericCloudsBundle;
        public string MilestoneBundleId => MilestonesBundlePrefix + MilestoneBundle;
        public string IslandBackgroundBundleId => IslandsBundlePrefix + IslandBackgroundBundle;
        public string IslandAnchorsBundleId => IslandsBundlePrefix + IslandAnchorsBundle;

        
        /// <summary>
        /// Passes the prefixed island path through GetContentNodeKey, so the result can differ from
        /// GetIslandPath for the same asset.
        /// </summary>
        public string GetIslandBundleId(string asset)
        {
            return ResourceMetadataUtils.GetContentNodeKey(GetIslandPath(asset));
        }

        public string GetCloudsBundleId(string asset)
        {
            // A null or empty asset falls back to the generic clouds bundle, which skips the
            // content-node lookup entirely.
            if(string.IsNullOrEmpty(asset))
                return GenericCloudsBundleId;
            return ResourceMetadataUtils.GetContentNodeKey(CloudsBundlePrefix + asset);
        }

        public string GetIslandPath(string asset)
        {
            return $"{IslandsBundlePrefix}{asset}";
        }

        /// <summary>
        /// Built on the clouds bundle id, so an empty asset with id "3" gives
        /// "BB/world/clouds/clouds_generic/cloud_3.object".
        /// </summary>
        public string GetCloudPath(string asset, string id)
        {
            return $"{GetCloudsBundleId(asset)}/cloud_{id}.object";
        }

        public string GetCloudsPath(string asset)
        {
            return GetCloudsBundleId(asset) + SceneObjectPath;
        }

        public string GetLoadingFogPath()
        {
            return LoadingFogBundleId + SceneObjectPath;
        }

        public string GetMilestonePath()
        {
            return MilestoneBundleId + SceneObjectPath;
        }

        public string GetIslandBackgroundPath()
        {
            return IslandBackgroundBundleId + SceneObjectPath;
        }
        
        public string GetIslandAnchorsPath()
        {
            return IslandAnchorsBundleId + SceneObjectPath;
        }

        /// <summary>
        /// The config file is read from the background bundle, not from a bundle of its own.
        /// </summary>
        public string GetConfigPath()
        {
            return IslandBackgroundBundleId + ConfigPath;
        }
    }
}
