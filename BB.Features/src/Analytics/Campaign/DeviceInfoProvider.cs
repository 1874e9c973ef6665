/*
 * Adapts the device info service to the campaign metrics provider. It returns the device name, OS
 * name and OS version unchanged on each call.
 */
using BB.Device;
using CampaignMetrics.Providers;

namespace BB.Features.Analytics.Campaign
{
    class DeviceInfoProvider : IDeviceInfoProvider
    {
        private readonly IDeviceInfo _deviceInfo;

        public DeviceInfoProvider(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public string GetName()
        {
            return _deviceInfo.DeviceName;
        }

        public string GetOsName()
        {
            return _deviceInfo.OsName;
        }

        public string GetOsVersion()
        {
            return _deviceInfo.OsVersion;
        }
    }
}
