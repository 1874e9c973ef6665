/*
 * Builds download URLs for asset version lists and packages from dynamic config templates. The
 * resolution and client version are filled in once, at construction. Package id, name and version
 * are filled in for each call.
 */
using BB.Assets;
using BB.Device;
using DynamicConfig;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceUriResolver : IRemoteResourceUriResolver
    {
        private readonly string _assetsVersionsPath;
        private readonly string _assetsPath;

        public RemoteResourceUriResolver(IDynamicConfig dynamicConfig, IDeviceInfo deviceInfo, ScreenSettings screenSettings)
        {
            var maximumScreenSize = screenSettings.ResolutionHeight;
            // Screen height, with a _DirectX suffix when the device's resource format has the
            // DirectX flag: a height of 1080 gives 1080_DirectX.
            string resolution = (deviceInfo.ResourceFormat & ResourceFormat.DirectX) == ResourceFormat.DirectX
                           ? $"{maximumScreenSize}_DirectX" : maximumScreenSize.ToString();

            _assetsPath = dynamicConfig.Get<string>("stage_data:assets_path");
            // {resolution} is replaced before assets_url is prepended, so only the path part is
            // substituted here. {packageId}, {packageName} and {version} are left for
            // ResolveResource.
            _assetsPath = _assetsPath.Replace("{resolution}", resolution);
            string assetVersionsFullPath = dynamicConfig.Get<string>("stage_data:assets_versions_url") + dynamicConfig.Get<string>("stage_data:assets_versions_path");
            _assetsVersionsPath = assetVersionsFullPath.Replace("{version}", deviceInfo.ClientVersion).Replace("{resolution}", resolution);
            _assetsPath = dynamicConfig.Get<string>("stage_data:assets_url") + _assetsPath;
        }

        public string ResolveVersion(string path)
        {
            return _assetsVersionsPath + "/" + path;
        }

        public string ResolveResource(string packageId, string version, string packageName)
        {
            // With a template ending in {packageId}/{version}/{packageName}, the arguments p1, 3
            // and main give p1/3/main.
            return _assetsPath.Replace("{packageId}", packageId).Replace("{packageName}", packageName).Replace("{version}", version);
        }
    }
}
