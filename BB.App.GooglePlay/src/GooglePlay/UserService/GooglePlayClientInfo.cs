/*
 * Identifies the Google Play Android app build with fixed client, container, market and platform
 * strings. Device info is passed to the shared base.
 */
using BB.Device;
using BB.Features.UserService;

namespace BB.App.GooglePlay.UserService
{
    public class GooglePlayClientInfo : ClientInfoBase, IClientInfo
    {
        public GooglePlayClientInfo(IDeviceInfo deviceInfo) : base(deviceInfo)
        {
        }

        public string ClientType => "static-android-google";
        public string ContainerType => "app";
        public string MarketType => "googleplay";
        public string PlatformType => "android";
    }
}
