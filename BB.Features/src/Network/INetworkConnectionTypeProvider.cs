/*
 * Declares a provider that reports the current network connection as a string, together with the
 * string values such a provider can return.
 */
namespace BB.Features.Network
{
    public interface INetworkConnectionTypeProvider
    {
        string GetNetworkType();
    }

    public static class NetworkConnectionTypes
    {
        /// <summary>
        /// This constant is null, so any comparison against it must allow for a null result from
        /// GetNetworkType.
        /// </summary>
        public const string NotImpemented = null;
        public const string Unknown = "undefined";
        public const string NotConnected = "not_connected";
        public const string Wifi = "WiFi";
        public const string Mobile2G = "2G";
        public const string Mobile3G = "3G";
        public const string Mobile4G = "4G";
    }
}
