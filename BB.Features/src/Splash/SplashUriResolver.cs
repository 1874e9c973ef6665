/*
 * Builds splash asset URLs from dynamic config, with the screen height filled into the configured
 * splash path.
 */
using System.IO;
using BB.Assets;
using DynamicConfig;

namespace BB.Features.Splash
{
    internal class SplashUriResolver : ISplashUriResolver
    {
        private readonly string _assetsUrl;
        
        public SplashUriResolver(IDynamicConfig dynamicConfig, ScreenSettings screenSettings)
        {
            var resolution = screenSettings.ResolutionHeight.ToString();
            var sharedUrl = dynamicConfig.Get<string>("stage_data:fs_assets_url");
            var splashPath = dynamicConfig.Get<string>("stage_data:splash_screen_path");

            // For example, with a height of 1080, a path of "splash/{resolution}" becomes
            // "splash/1080".
            splashPath = splashPath.Replace("{resolution}", resolution);
            
            // The two parts are joined directly, so any separator between them must already be in
            // the config values.
            _assetsUrl = sharedUrl + splashPath;
        }
        
        public string ResolveSplashAssetUrl(string asset)
        {
            // Only the last path segment is kept: "a/b/intro" gives the base URL followed by
            // "/intro/package.bip".
            var fileName = Path.GetFileName(asset);
            return $"{_assetsUrl}/{fileName}/package.bip";
        }
    }
}
