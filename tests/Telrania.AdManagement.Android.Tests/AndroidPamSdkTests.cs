/*
 * Checks that loading a rewarded video through AndroidPamSdk in this test build tells the listener
 * of no fill, marks the placement unavailable and leaves nothing loaded.
 */
using Android.App;
using Xunit;

namespace Telrania.AdManagement.Android.Tests
{
    public class AndroidPamSdkTests
    {
        [Fact]
        public void VideoLoadThroughTheSdkStandInReportsNoFillAndNoAd()
        {
            var sdk = new AndroidPamSdk(new Activity());
            var listener = new Listener();
            sdk.AddAdsManagerListener(listener);

            sdk.LoadRewardedVideo("level_end");

            // Tuple equality compares placement, ad type and error in one assertion.
            Assert.Equal(("level_end", AdType.RewardedVideo, AdError.NoFill), listener.FailedToLoad);
            Assert.Equal(AdState.Unavailable, listener.State);
            Assert.False(sdk.IsLoaded(AdType.RewardedVideo, "level_end"));
        }

        private sealed class Listener : IAdsListener
        {
            /// <summary>
            /// Keeps only the last failure and the last state; every other callback is ignored.
            /// </summary>
            public (string, AdType, AdError) FailedToLoad;
            public AdState? State;

            public void OnFailedToLoad(string placementName, AdType adType, AdError error) => FailedToLoad = (placementName, adType, error);
            public void OnStateChanged(string placementName, AdType adType, AdState state) => State = state;
            public void OnLoaded(string placementName, AdType adType, string loadedProviderName) { }
            public void OnFailedToShow(string placementName, AdType adType, AdError error) { }
            public void OnOpened(string placementName, AdType adType) { }
            public void OnImpression(string placementName, AdType adType) { }
            public void OnClosed(string placementName, AdType adType) { }
            public void OnRewardedVideoCompleted(string placementName, Reward reward) { }
            public void OnClicked(string placementName, AdType adType) { }
        }
    }
}
