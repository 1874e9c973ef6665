/*
 * Turns a NetworkConnection into the DownloadMode used for downloads: Ethernet and Wifi both give
 * Ethernet mode, and Cellular gives Cellular mode.
 */
using Core.Network;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public static class NetworkConnectionExtensions
    {
        public static DownloadMode ToDownloadMode(this NetworkConnection connection)
        {
            switch (connection)
            {
                case NetworkConnection.Ethernet:

                    return DownloadMode.Ethernet;

                case NetworkConnection.Cellular:

                    return DownloadMode.Cellular;

                // Wifi is not metered, so it maps to the unlimited (Ethernet) download mode.
                case NetworkConnection.Wifi:

                    return DownloadMode.Ethernet;

                default:

                    // Any other enum value, including ones added later, throws instead of falling
                    // back to a default mode.
                    throw new System.ArgumentOutOfRangeException(nameof(connection));
            }
        }
    }
}
