/*
 * Read-only description of the running device and client. It covers versions, OS and device names,
 * memory and storage figures, carrier, architecture, time zone offset, resource format, screen
 * layout and display DPI.
 */
namespace BB.Device
{
    public interface IDeviceInfo
    {
        string ClientVersion { get; }

        int Revision { get; }

        string DeviceUniqueIdentifier { get; }

        string OsName { get; }

        string LegacyOsName { get; }

        string DeviceName { get; }
        
        string AssignedDeviceName { get; }

        string IxtalorRuntimeName { get; }

        string OsVersion { get; }

        /// <summary>
        /// TotalMemory, MemoryUsage and AvailableFreeSpace are long, so values above the int range
        /// fit.
        /// </summary>
        long TotalMemory { get; }

        long MemoryUsage { get; }

        long AvailableFreeSpace { get; }

        string Carrier { get; }

        string SystemArchitecture { get; }

        double TimeZoneOffset { get; }

        string ServerPlatformName { get; }

        string ClientDeviceType { get; }

        string ApplicationType { get; }

        ResourceFormat ResourceFormat { get; }

        ScreenLayoutType ScreenLayoutType { get; }

        float DisplayXDpi { get; }

        float DisplayYDpi { get; }

        /// <summary>
        /// This is an array, so it can hold several prefixes or none.
        /// </summary>
        string[] PlatformConfigPrefixes { get; }
    }
}
