/*
 * Receives the ad SDK's callbacks through IAdsListener and logs each one. Three of them, load
 * success, load failure and state change, are also raised again as plain .NET events that carry
 * small model objects. The other callbacks (show failure, open, impression, close, reward
 * completion, click) are only logged. SdkEventsListener hands out the instance itself so it can be
 * registered with the SDK, while the tracker and the preloading reporter subscribe to the events.
 * The extension methods turn the SDK enums into short text for logs and error messages, with a
 * fallback for values they do not list.
 */
using Telrania.AdManagement;
using System;
using XLog;

namespace BB.Features.VideoAds.SdkProxy
{
    /// <summary>
    /// Payload of the Loaded event: the placement that finished loading and the provider that
    /// served it. Both fields are fixed once the object is built.
    /// </summary>
    public class VideoAdsSdkAdLoadedEventModel
    {
        public readonly string PlacementName;
        public readonly string ProviderName;

        public VideoAdsSdkAdLoadedEventModel(string placementName, string providerName)
        {
            PlacementName = placementName;
            ProviderName = providerName;
        }
    }

    /// <summary>
    /// Translates the SDK listener interface into the events of IVideoAdsSdkEventsProxy. Each
    /// callback logs first and then, where an event exists, invokes it on the same call, so
    /// subscribers run on whatever thread the SDK uses for the callback.
    /// </summary>
    internal class VideoAdsSdkEventsProxy : IAdsListener, IVideoAdsSdkEventsProxy
    {
        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdsSdkEventsProxy));

        /// <summary>
        /// Each event starts with an empty delegate, so Invoke does not throw when nothing is
        /// subscribed and needs no null check.
        /// </summary>
        public event Action<VideoAdsSdkFailedToLoadEventModel> FailedToLoad = delegate { };
        public event Action<VideoAdsSdkAdLoadedEventModel> Loaded = delegate { };
        public event Action<VideoAdsSdkStateChangedEventModel> StateChanged = delegate { };

        public void OnLoaded(string placementName, AdType adType, string loadedProviderName)
        {
            Log.Info($"Video ad for placement {placementName} is loaded from provider {loadedProviderName}. Video type: {adType.ToStringAdType()}.");
            Loaded.Invoke(new VideoAdsSdkAdLoadedEventModel(placementName, loadedProviderName));
        }

        public void OnFailedToLoad(string placementName, AdType adType, AdError error)
        {
            Log.Warn($"Video ad for placement {placementName} is failed to load with error '{error.ToStringError()}':'{error.ToHumanReadableString()}'. Video type: {adType.ToStringAdType()}.");
            // The raw AdError is passed on rather than its text, so subscribers can both format it
            // and attach it to error contexts.
            FailedToLoad.Invoke(new VideoAdsSdkFailedToLoadEventModel(placementName, error));
        }

        /// <summary>
        /// A show failure is only logged and raises no event here.
        /// </summary>
        public void OnFailedToShow(string placementName, AdType adType, AdError error)
        {
            Log.Warn($"Video ad for placement {placementName} is failed to show with error '{error.ToStringError()}':'{error.ToHumanReadableString()}'. Video type: {adType.ToStringAdType()}.");
        }

        public void OnOpened(string placementName, AdType adType)
        {
            Log.Info($"Video ad for placement {placementName} is opened. Video type: {adType.ToStringAdType()}.");
        }

        public void OnImpression(string placementName, AdType adType)
        {
            Log.Info($"Impression has been sent for video for placement {placementName}. Video type: {adType.ToStringAdType()}.");
        }

        public void OnStateChanged(string placementName, AdType adType, AdState state)
        {
            Log.Info($"Video ad state for placement {placementName} has been changed to {state.ToStringAdState()}. Video type: {adType.ToStringAdType()}.");
            // The state is reduced to a bool: only AVAILABLE counts as available, and UNAVAILABLE
            // or any other value becomes false. Subscribers treat false as the ad being gone.
            StateChanged.Invoke(new VideoAdsSdkStateChangedEventModel(state == AdState.AVAILABLE, placementName));
        }

        public void OnClosed(string placementName, AdType adType)
        {
            Log.Info($"Video ad for placement {placementName} has been closed. Video type: {adType.ToStringAdType()}.");
        }

        public void OnRewardedVideoCompleted(string placementName, Reward reward)
        {
            Log.Info($"Video ad for placement {placementName} has been completed with event OnRewardedVideoCompleted.");
        }

        public void OnClicked(string placementName, AdType adType)
        {
            Log.Info($"Video ad for placement {placementName} has been clicked. Video type: {adType.ToStringAdType()}.");
        }

        /// <summary>
        /// Returns this instance; InitializeAsync in the SDK proxy passes it to
        /// AddAdsManagerListener, which is how the callbacks above get wired to the SDK.
        /// </summary>
        public IAdsListener SdkEventsListener => this;
    }

    internal static class VideoAdsSdkExtensions
    {
        /// <summary>
        /// Maps each listed error to a short token used in log lines and in the preloading error
        /// description. Any value not listed falls to the default text instead of throwing.
        /// </summary>
        public static string ToStringError(this AdError adError)
        {
            switch (adError)
            {
                case AdError.AD_NO_FILL:
                    return "NoFill";
                case AdError.AD_TIMEOUT:
                    return "Timeout";
                case AdError.AD_NETWORK_ERROR:
                    return "NetworkError";
                case AdError.AD_INVALID_REQUEST:
                    return "InvalidRequest";
                case AdError.AD_INTERNAL_ERROR:
                    return "InternalError";
                case AdError.AD_SERVER_ERROR:
                    return "ServerError";
                case AdError.LOAD_TOO_FREQUENTLY:
                    return "LoadTooFrequently";
                case AdError.DISABLED:
                    return "Disabled";
                case AdError.UNKNOWN:
                    return "Unknown";
                case AdError.NOT_CONFIGURED:
                    return "NotConfigured";
                case AdError.SHOW_FAILED:
                    return "ShowFailed";
                default:
                    return "Unrecognized error";
            }
        }

        /// <summary>
        /// Only interstitial and rewarded video have names; other ad types log as the fallback
        /// text.
        /// </summary>
        public static string ToStringAdType(this AdType adType)
        {
            switch (adType)
            {
                case AdType.INTERSTITIAL:
                    return "Interstitial";
                case AdType.REWARDED_VIDEO:
                    return "RewardedVideo";
                default:
                    return "Unrecognized type";
            }
        }

        /// <summary>
        /// Only the two known states have names; anything else logs as the fallback text.
        /// </summary>
        public static string ToStringAdState(this AdState adState)
        {
            switch (adState)
            {
                case AdState.AVAILABLE:
                    return "Available";
                case AdState.UNAVAILABLE:
                    return "Unavailable";
                default:
                    return "Unrecognized state";
            }
        }
    }

    /// <summary>
    /// Payload of the FailedToLoad event: the placement and the SDK error code that came with the
    /// failure.
    /// </summary>
    public class VideoAdsSdkFailedToLoadEventModel
    {
        public readonly string PlacementName;
        public readonly AdError AdError;

        public VideoAdsSdkFailedToLoadEventModel(string placementName, AdError adError)
        {
            PlacementName = placementName;
            AdError = adError;
        }
    }
}
