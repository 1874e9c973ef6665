/*
 * Lowercase string constants for market types, one per store, including pras and the Microsoft
 * store.
 */
namespace BB.Features.UserService
{
    public static class MarketTypes
    {
        public const string GooglePlay = "googleplay";
        public const string AppStore = "appstore";
        public const string Amazon = "amazon";
        public const string Pras = "pras";
        public const string MsStore = "microsoftstore";
        public const string Facebook = "facebook";
    }
}
