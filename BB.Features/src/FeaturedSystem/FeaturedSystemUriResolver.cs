/*
 * Builds featured-system URLs from dynamic config once, at construction, and afterwards only
 * appends asset parts to the cached roots.
 */
using BB.Assets;
using DynamicConfig;

namespace BB.Features.FeaturedSystem
{
    public class FeaturedSystemUriResolver : IFeaturedSystemUriResolver
    {
        private readonly string _marketingAssetsPath;
        private readonly string _assetsPath;
        private readonly string _videoPath;

        public FeaturedSystemUriResolver(IDynamicConfig dynamicConfig, ScreenSettings screenSettings)
        {
            var screenTypeMarker = screenSettings.ResolutionHeight.ToString();

            var assetsPathTemplate = dynamicConfig.Get<string>("stage_data:fs_assets_url");
            var videoPathTemplate = dynamicConfig.Get<string>("stage_data:raw_assets_path");

            // The {resolution} marker takes the screen height. With fs_assets_url "base/",
            // fs_assets_path "fs/{resolution}", height 720 and featured_system:marketing "mk", the
            // marketing root becomes "base/fs/720/mk".
            var path = dynamicConfig.Get<string>("stage_data:fs_assets_path").Replace("{resolution}", screenTypeMarker);
            path = assetsPathTemplate + path;

            _marketingAssetsPath = path + "/" + dynamicConfig.Get<string>("featured_system:marketing");
            _assetsPath = path + "/" + dynamicConfig.Get<string>("featured_system:assets");
            // The video root shares the base URL but skips the resolution-specific path.
            _videoPath = assetsPathTemplate + videoPathTemplate;
        }

        /// <summary>
        /// Resolve asset according to view type from config
        /// </summary>
        public string ResolveMarketingAsset(string assetPart)
        {
            // No separator is added after the root, so "/promo1" with root "base/fs/720/mk" gives
            // "base/fs/720/mk/promo1/package.bip".
            var correctedAssetPath = AdaptAssetPath(assetPart);
            return _marketingAssetsPath + correctedAssetPath;
        }

        /// <summary>
        /// Resolve by full assets path. Add assets root path to asset path from backend 
        /// </summary>
        /// <param name="assetPart">Example: marketing/some_name.bip</param>
        public string ResolveAsset(string assetPart)
        {
            // Appended as is, with no separator and no package suffix.
            return _assetsPath + assetPart;
        }

        public string ResolvePromoAsset(string assetPart)
        {
            // Same package suffix as marketing assets, but under the general assets root.
            var correctedAssetPath = AdaptAssetPath(assetPart);
            return _assetsPath + correctedAssetPath;
        }

        public string ResolveVideo(string asset)
        {
            // Only here is a "/" inserted between the root and the file name.
            var fileName = FeaturedSystemHelper.ChangeVideoFileExtension(asset);
            return _videoPath + "/" + fileName;
        }

        private static string AdaptAssetPath(string assetPart)
        {
            return assetPart + "/package.bip";
        }
    }
}
