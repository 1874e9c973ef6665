// Stand-in for the Google Play services bindings (Android.Gms.Common, Google.Ads.Identifier): Google Play services are not installed on this host.
using Android.Content;
using Android.Gms.Common;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
        public const int ServiceInvalid = 9;
        public const int ServiceUpdating = 18;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        private GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Always ServiceMissing, whatever the device; the real call checks the installed Play
        /// services and can return Success.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;
    }

    public class GooglePlayServicesNotAvailableException : Java.Lang.Throwable
    {
        public GooglePlayServicesNotAvailableException(int errorCode) : base("Google Play services are not available (" + errorCode + ")")
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public class GooglePlayServicesRepairableException : Java.Lang.Throwable
    {
        public GooglePlayServicesRepairableException(int connectionStatusCode, string message) : base(message)
        {
            ConnectionStatusCode = connectionStatusCode;
        }

        public int ConnectionStatusCode { get; }
    }
}

namespace Google.Ads.Identifier
{
    public static class AdvertisingIdClient
    {
        public static Info GetAdvertisingIdInfo(Context context)
        {
            // Throws on any thread; the real call fetches the ID and throws IllegalStateException
            // on the main thread.
            throw new GooglePlayServicesNotAvailableException(ConnectionResult.ServiceMissing);
        }

        public class Info : Java.Lang.Object
        {
            public Info(string id, bool isLimitAdTrackingEnabled)
            {
                Id = id;
                IsLimitAdTrackingEnabled = isLimitAdTrackingEnabled;
            }

            public string Id { get; }
            public bool IsLimitAdTrackingEnabled { get; }
        }
    }
}
