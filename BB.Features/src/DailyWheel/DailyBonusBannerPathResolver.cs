/*
 * Turns a daily bonus banner reference into two strings: the remote URI of its package, built from
 * dynamic config and the screen height, and a local scene path. Both methods keep only the file
 * name without its extension, so any directory or extension in the input is ignored. Null or empty
 * input comes back unchanged.
 */
using System.IO;
using BB.Assets;
using DynamicConfig;

namespace BB.Features.DailyWheel
{
    internal class DailyBonusBannerPathResolver : IDailyBonusBannerPathResolver
    {
        private readonly string _bannerAssetsPathFormat;

        public DailyBonusBannerPathResolver(IDynamicConfig dynamicConfig,
                                            ScreenSettings screenSettings)
        {
            var resolution = screenSettings.ResolutionHeight.ToString();
            var cdnUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url");
            var assetsPath = dynamicConfig.
                             Get<string>("stage_data:fs_assets_path").
                             Replace("{resolution}", resolution);
            // The double braces leave a literal {0} placeholder for string.Format to fill later.
            // With a height of 1080, the resolution token in the assets path becomes 1080.
            _bannerAssetsPathFormat = $"{cdnUrl}{assetsPath}/mktgAssets/dailyBonusBanners/{{0}}/package.bip";
        }

        public string ResolveBannerAssetUri(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            var bannerName = Path.GetFileNameWithoutExtension(path);
            return string.Format(_bannerAssetsPathFormat, bannerName);
        }


        public string ResolveBannerPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            var bannerName = Path.GetFileNameWithoutExtension(path);
            return $"daily_bonus_banner/{bannerName}/scene.object";
        }
    }
}
