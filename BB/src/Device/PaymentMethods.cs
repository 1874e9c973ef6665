/*
 * Payment methods with explicit, non-contiguous numbers; Default is 0, so an unset field reads as
 * Default.
 */
namespace BB.Device
{
    public enum PaymentMethods
    {
        Default,

        AppStore = 5,
        AppStoreIPad = 6,

        GooglePlayMarket = 8,

        AmazonAppStore = 12,

        WindowsStore = 18,
    }
}
