/*
 * Tells whether the device reports the mobile screen layout.
 */
using BB.Device;

namespace BB.Bingo.Common.Extentions
{
    internal static class DeviceInfoExtensions
    {
        public static bool IsMobileLayout(this IDeviceInfo deviceInfo)
        {
            return deviceInfo.ScreenLayoutType == ScreenLayoutType.Mobile;
        }
    }
}
