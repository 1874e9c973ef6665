/*
 * Holds an advertising ID, possibly null, and the user's limit-ad-tracking flag.
 */
namespace BB.XA.GooglePlayServices
{
    public class GoogleAdvertisingIdInfo
    {
        public string Id;
        public bool IsLimitAdTrackingEnabled;
    }
}
