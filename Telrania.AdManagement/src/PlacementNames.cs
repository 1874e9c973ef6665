/*
 * Default placement names used as default arguments by IPamSdk and CrossPlatformPamSdk.
 */
namespace Telrania.AdManagement
{
    public static class PlacementNames
    {
        public const string DefaultInterstitial = "Default Interstitial";
        public const string DefaultRewarded = "Default Rewarded";
    }
}
