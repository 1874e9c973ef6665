/*
 * Callbacks the platform SDK sends once registered through IPamSdk.AddAdsManagerListener. Each
 * names the placement and, except for the reward callback, the ad type it concerns.
 */
namespace Telrania.AdManagement
{
    public interface IAdsListener
    {
        void OnLoaded(string placementName, AdType adType, string loadedProviderName);
        void OnFailedToLoad(string placementName, AdType adType, AdError error);
        void OnFailedToShow(string placementName, AdType adType, AdError error);
        void OnOpened(string placementName, AdType adType);
        void OnImpression(string placementName, AdType adType);
        void OnStateChanged(string placementName, AdType adType, AdState state);
        void OnClosed(string placementName, AdType adType);
        void OnRewardedVideoCompleted(string placementName, Reward reward);
        void OnClicked(string placementName, AdType adType);
    }
}
