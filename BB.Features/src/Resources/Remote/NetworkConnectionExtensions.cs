using Core.Network;
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public static class NetworkConnectionExtensions
    {
        /// <summary>
        /// Any value other than Ethernet, Cellular or Wifi throws ArgumentOutOfRangeException.
        /// </summary>
        public static DownloadMode ToDownloadMode(this NetworkConnection connection)
        {
            switch (connection)
            {
                case NetworkConnection.Ethernet:

                    return DownloadMode.Ethernet;

                case NetworkConnection.Cellular:

                    return DownloadMode.Cellular;

                // Wifi maps to the cellular download mode.
                case NetworkConnection.Wifi:

                    return DownloadMode.Cellular;

                default:

                    throw new System.ArgumentOutOfRangeException(nameof(connection));
            }
        }
    }
}
