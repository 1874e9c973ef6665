/*
 * Convenience extensions on IDeviceInfo: a version string joined with a delimiter, and memory
 * figures converted through BytesToMb.
 */
namespace BB.Device
{
    using BB.MonosyneExt;

    public static class DeviceInfoExtensions
    {
        /// <summary>
        /// For example, ClientVersion "1.2" and Revision 345 with the default delimiter give
        /// "1.2.345".
        /// </summary>
        public static string GetFullVersion(this IDeviceInfo deviceInfo, string revisionDelimiter = ".")
            => deviceInfo.ClientVersion + revisionDelimiter + deviceInfo.Revision;

        public static double MemoryUsageMb(this IDeviceInfo deviceInfo)
            => deviceInfo.MemoryUsage.BytesToMb();

        public static double TotalMemoryMb(this IDeviceInfo deviceInfo)
            => deviceInfo.TotalMemory.BytesToMb();
    }

}
