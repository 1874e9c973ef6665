/*
 * Adapts the IAdsListener callbacks into C# events: each On method raises the matching event with
 * its arguments unchanged. One instance is shared by CrossPlatformPamSdk and every live routine,
 * so a callback reaches all subscribers. Each subscriber filters by placement and ad type itself.
 */
namespace Telrania.AdManagement
{
    public class EventfulAdsListener : IAdsListener
    {
        /// <summary>
        /// Every event starts with an empty handler, so raising it with no subscribers does nothing
        /// instead of throwing, and removing a routine's handler never leaves it null.
        /// </summary>
        public event System.Action<string, AdType> Clicked = (p, a) => {};
        public event System.Action<string, AdType> Closed = (p, a) => {};
        public event System.Action<string, AdType, AdError> FailedToLoad = (p, a, e) => { };
        public event System.Action<string, AdType, AdError> FailedToShow = (p, a, e) => {};
        public event System.Action<string, AdType> Impression = (p, a) => {};
        public event System.Action<string, AdType, string> Loaded = (p, a, n) => {};
        public event System.Action<string, AdType> Opened = (p, a) => {};
        public event System.Action<string, Reward> RewardedVideoCompleted = (p, r) => {};
        public event System.Action<string, AdType, AdState> StateChanged = (p, a, s) => {};

        public void OnClicked(string placementName, AdType adType)
        {
            Clicked(placementName, adType);
        }

        public void OnClosed(string placementName, AdType adType)
        {
            Closed(placementName, adType);
        }

        public void OnFailedToLoad(string placementName, AdType adType, AdError error)
        {
            FailedToLoad(placementName, adType, error);
        }

        public void OnFailedToShow(string placementName, AdType adType, AdError error)
        {
            FailedToShow(placementName, adType, error);
        }

        public void OnImpression(string placementName, AdType adType)
        {
            Impression(placementName, adType);
        }

        /// <summary>
        /// loadedProviderName becomes LoadVideoResult.ProviderName in LoadRoutine.
        /// </summary>
        public void OnLoaded(string placementName, AdType adType, string loadedProviderName)
        {
            Loaded(placementName, adType, loadedProviderName);
        }

        public void OnOpened(string placementName, AdType adType)
        {
            Opened(placementName, adType);
        }

        /// <summary>
        /// This callback carries no ad type, so ShowRewardedVideoRoutine matches it by placement
        /// alone.
        /// </summary>
        public void OnRewardedVideoCompleted(string placementName, Reward reward)
        {
            RewardedVideoCompleted(placementName, reward);
        }

        public void OnStateChanged(string placementName, AdType adType, AdState state)
        {
            StateChanged(placementName, adType, state);
        }
    }
}
