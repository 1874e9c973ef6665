/*
 * Reads the platform's device model once, at construction, and exposes it as a fixed value.
 */
using Monosyne.Platform;

namespace BB.Device
{
    public sealed class DeviceModelProvider : IDeviceModelProvider
    {
        public DeviceModelProvider(IPlatform platform)
        {
            Model = platform.DeviceInfo.Model;
        }

        public string Model { get; }
    }
}
