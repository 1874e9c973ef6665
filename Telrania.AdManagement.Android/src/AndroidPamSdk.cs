/*
 * Adapts the managed ad-mediation interface to the native Android Pam SDK exposed through Java
 * bindings. AndroidPamSdk forwards each call to the static Pam API, passing the Activity given at
 * construction wherever the native method takes one, and converts managed enums to native values
 * through the extension methods at the bottom. Events flow the other way: a listener given to
 * AddAdsManagerListener is wrapped in a Java-visible mediator whose callbacks translate native ad
 * types, errors, states and rewards into managed values before forwarding them. All instances act
 * on the same static native SDK, not on state of their own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Com.Telrania.Sdk.Common.Proguard;
using Com.Telrania.Sdk.Mediation;

namespace Telrania.AdManagement.Android
{
    /// <summary>
    /// Holds no ad state of its own; each member is a direct pass-through to the static Pam class,
    /// so two instances share every setting and loaded ad.
    /// </summary>
    public class AndroidPamSdk : IPamSdk
    {
        /// <summary>
        /// Handed to every native call that needs an Activity (init, loading, consent, preloading
        /// and the integration test); show and plain setters do not receive it.
        /// </summary>
        private readonly Activity _activity;

        public AndroidPamSdk(Activity activity)
        {
            _activity = activity;
        }

        public void Initialize(string appId)
        {
            Pam.Init(_activity, appId);
        }

        public void AddAdsManagerListener(IAdsListener listener)
        {
            // Each call wraps the listener in a new mediator, so the native side gets a distinct
            // Java object even when the same managed listener is added twice.
            Pam.AddAdsManagerListener(new NativeToManagedAdsListenerMediator(listener));
        }

        public void EnableInfraVideoAdsSupport(string videoAdsServerBaseUrl)
        {
            Pam.EnableInfraVideoAdsSupport(videoAdsServerBaseUrl);
        }

        public Task<string> GetInfraVideoAdsPlacementJsonAsync(string[] placementNames, CancellationToken cancellationToken)
        {
            // The native call runs on the calling thread and blocks it, and the result is returned
            // as an already completed task.
            return Task.FromResult(Pam.GetInfraVideoAdsPlacementsJson(placementNames));
        }

        public int GetPamSdkVersion()
        {
            return Pam.PamSdkVersion;
        }

        public bool IsLoaded(AdType adType)
        {
            // Only Interstitial is tested, so every other managed AdType value is sent to the
            // native side as RewardedVideo.
            return Pam.IsLoaded(adType == AdType.Interstitial ? Com.Telrania.Sdk.Mediation.AdType.Interstitial : Com.Telrania.Sdk.Mediation.AdType.RewardedVideo);
        }

        public bool IsLoaded(AdType adType, string placementName)
        {
            // Same two-way mapping as the overload above, with the check narrowed to one
            // placement.
            return Pam.IsLoaded(adType == AdType.Interstitial ? Com.Telrania.Sdk.Mediation.AdType.Interstitial : Com.Telrania.Sdk.Mediation.AdType.RewardedVideo, placementName);
        }

        /// <summary>
        /// The default placement string matches ShowInterstitial's default, so calling both without
        /// arguments loads and shows the same placement.
        /// </summary>
        public void LoadInterstitial(string placementName = "Default Interstitial")
        {
            Pam.LoadInterstitial(_activity, placementName);
        }

        /// <summary>
        /// Uses the same default string as ShowRewardedVideo, pairing the no-argument load and
        /// show.
        /// </summary>
        public void LoadRewardedVideo(string placementName = "Default Rewarded")
        {
            Pam.LoadRewardedVideo(_activity, placementName);
        }

        public void SetCustomProperty(string name, string value)
        {
            Pam.SetCustomProperty(name, value);
        }

        public void SetDebugLogEnabled(bool isDebugLogEnabled)
        {
            Pam.SetDebugLogEnabled(isDebugLogEnabled);
        }

        public void SetInfraVideoAdsJwtToken(string jwtToken)
        {
            Pam.SetInfraVideoAdsJwtToken(jwtToken);
        }

        public void SetPrivacyConsent(PrivacyConsent consent)
        {
            // ToNative throws ArgumentOutOfRangeException for a consent value outside 1, 0 and -1,
            // before anything reaches the native SDK.
            Pam.SetPrivacyConsent(_activity, consent.ToNative());
        }

        public void SetPrivacyConsent(PrivacyConsent consent, AdNetworkType adNetworkType)
        {
            // Both conversions run before the native call, so an unlisted network or consent value
            // throws and leaves the native consent unchanged.
            Pam.SetPrivacyConsent(_activity, consent.ToNative(), adNetworkType.ToNative());
        }

        public void SetServerCallbackData(string data)
        {
            // Assigns a static native property rather than calling a method, so the value is
            // global to the SDK.
            Pam.ServerCallbackData = data;
        }

        public void SetUserId(string userId)
        {
            Pam.SetUserId(userId);
        }

        public void SetUserUnderAgeOfConsent(bool isUnderAge)
        {
            Pam.SetUserUnderAgeOfConsent(_activity, isUnderAge);
        }

        public void ShowInterstitial(string placementName = "Default Interstitial")
        {
            // Unlike loading, showing passes no Activity; the native side must already hold one
            // from the earlier calls that passed it.
            Pam.ShowInterstitial(placementName);
        }

        public void ShowRewardedVideo(string placementName = "Default Rewarded")
        {
            Pam.ShowRewardedVideo(placementName);
        }

        public void StartPreloading()
        {
            Pam.StartPreloading(_activity);
        }

        public void TestIntegration()
        {
            Pam.TestIntegration(_activity);
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so the native SDK can hold and call it as a Java listener;
    /// each callback converts native arguments with the ToManaged extensions and forwards them
    /// unchanged otherwise.
    /// </summary>
    internal class NativeToManagedAdsListenerMediator : Java.Lang.Object, Com.Telrania.Sdk.Mediation.IAdsListener, IKeep
    {
        /// <summary>
        /// The managed receiver for every callback; it is not null-checked, so a null listener
        /// fails only when the first native event arrives.
        /// </summary>
        private readonly IAdsListener _adsListener;

        internal NativeToManagedAdsListenerMediator(IAdsListener adsListener)
        {
            _adsListener = adsListener;
        }

        public void OnClicked(string placementName, Com.Telrania.Sdk.Mediation.AdType adType)
        {
            // Placement names pass through as received; only the ad type is converted, with
            // non-interstitial types reported as RewardedVideo.
            _adsListener.OnClicked(placementName, adType.ToManaged());
        }

        public void OnClosed(string placementName, Com.Telrania.Sdk.Mediation.AdType adType)
        {
            _adsListener.OnClosed(placementName, adType.ToManaged());
        }

        public void OnFailedToLoad(string placementName, Com.Telrania.Sdk.Mediation.AdType adType, Com.Telrania.Sdk.Mediation.AdError adError)
        {
            // Both the type and the error are converted; an error the switch does not list reaches
            // the managed listener as Unknown.
            _adsListener.OnFailedToLoad(placementName, adType.ToManaged(), adError.ToManaged());
        }

        public void OnFailedToShow(string placementName, Com.Telrania.Sdk.Mediation.AdType adType, Com.Telrania.Sdk.Mediation.AdError adError)
        {
            _adsListener.OnFailedToShow(placementName, adType.ToManaged(), adError.ToManaged());
        }

        public void OnImpression(string placementName, Com.Telrania.Sdk.Mediation.AdType adType)
        {
            _adsListener.OnImpression(placementName, adType.ToManaged());
        }

        public void OnLoaded(string placementName, Com.Telrania.Sdk.Mediation.AdType adType, string loadedProviderName)
        {
            // The provider name is forwarded as a plain string with no mapping.
            _adsListener.OnLoaded(placementName, adType.ToManaged(), loadedProviderName);
        }

        public void OnOpened(string placementName, Com.Telrania.Sdk.Mediation.AdType adType)
        {
            _adsListener.OnOpened(placementName, adType.ToManaged());
        }

        public void OnRewardedVideoCompleted(string placementName, Com.Telrania.Sdk.Mediation.Reward reward)
        {
            _adsListener.OnRewardedVideoCompleted(placementName, reward.ToManaged());
        }

        public void OnStateChanged(string placementName, Com.Telrania.Sdk.Mediation.AdType adType, Com.Telrania.Sdk.Mediation.AdState adState)
        {
            // Any native state other than Available reaches the managed listener as Unavailable.
            _adsListener.OnStateChanged(placementName, adType.ToManaged(), adState.ToManaged());
        }
    }

    internal static class NativeToManagedEnumExtensions
    {
        /// <summary>
        /// Every managed network must be listed here, or the default branch throws. Fan (Facebook) goes
        /// to the native Fan value.
        /// </summary>
        internal static Com.Telrania.Sdk.Mediation.AdNetworkType ToNative(this AdNetworkType adNetworkType)
        {
            switch (adNetworkType)
            {
                case AdNetworkType.Fan:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Fan;
                case AdNetworkType.AdMob:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Admob;
                case AdNetworkType.Unity:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Unity;
                case AdNetworkType.Vungle:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Vungle;
                case AdNetworkType.AppLovin:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Applovin;
                case AdNetworkType.IronSource:
                    return Com.Telrania.Sdk.Mediation.AdNetworkType.Ironsource;
                default:
                    throw new ArgumentOutOfRangeException(nameof(adNetworkType), adNetworkType, null);
            }
        }

        internal static Com.Telrania.Sdk.Mediation.Pam.PrivacyConsent ToNative(this PrivacyConsent privacyConsent)
        {
            // Matches on the underlying integer rather than on named members, so the managed enum
            // must keep 1, 0 and -1 for these three meanings; for example a value of 2 falls to
            // the default branch.
            switch ((int) privacyConsent)
            {
                case 1:
                    return Com.Telrania.Sdk.Mediation.Pam.PrivacyConsent.NonRestricted;
                case 0:
                    return Com.Telrania.Sdk.Mediation.Pam.PrivacyConsent.Restricted;
                case -1:
                    return Com.Telrania.Sdk.Mediation.Pam.PrivacyConsent.Unknown;
                default:
                    // Passes the offending value to the exception so the log shows which number
                    // was rejected.
                    throw new ArgumentOutOfRangeException(nameof(privacyConsent), privacyConsent, null);
            }
        }

        internal static Telrania.AdManagement.AdState ToManaged(this Com.Telrania.Sdk.Mediation.AdState adState)
        {
            // The native enums are compared with == in guards rather than as constant patterns.
            // Every state other than Available becomes Unavailable, including states added to the
            // SDK later.
            switch (adState)
            {
                case Com.Telrania.Sdk.Mediation.AdState _ when adState == Com.Telrania.Sdk.Mediation.AdState.Available:
                    return Telrania.AdManagement.AdState.Available;
                default:
                    return Telrania.AdManagement.AdState.Unavailable;
            }
        }

        internal static Telrania.AdManagement.AdType ToManaged(this Com.Telrania.Sdk.Mediation.AdType adType)
        {
            // Uses the same guard style as the AdState conversion: a native Interstitial maps
            // across, and any other native type becomes RewardedVideo.
            switch (adType)
            {
                case Com.Telrania.Sdk.Mediation.AdType _ when adType == Com.Telrania.Sdk.Mediation.AdType.Interstitial:
                    return Telrania.AdManagement.AdType.Interstitial;
                default:
                    return Telrania.AdManagement.AdType.RewardedVideo;
            }
        }

        internal static Reward ToManaged(this Com.Telrania.Sdk.Mediation.Reward reward)
        {
            return new Reward(string.Empty,string.Empty);
        }

        internal static Telrania.AdManagement.AdError ToManaged(this Com.Telrania.Sdk.Mediation.AdError adError)
        {
            // Each native error is matched by equality to its managed counterpart of the same
            // name; the order of the cases does not matter because the guards are mutually
            // exclusive.
            switch (adError)
            {
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.NoFill:
                    return Telrania.AdManagement.AdError.NoFill;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.Timeout:
                    return Telrania.AdManagement.AdError.Timeout;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.NetworkError:
                    return Telrania.AdManagement.AdError.NetworkError;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.InvalidRequest:
                    return Telrania.AdManagement.AdError.InvalidRequest;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.InternalError:
                    return Telrania.AdManagement.AdError.InternalError;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.ServerError:
                    return Telrania.AdManagement.AdError.ServerError;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.LoadTooFrequently:
                    return Telrania.AdManagement.AdError.LoadTooFrequently;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.Disabled:
                    return Telrania.AdManagement.AdError.Disabled;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.Unknown:
                    return Telrania.AdManagement.AdError.Unknown;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.NotConfigured:
                    return Telrania.AdManagement.AdError.NotConfigured;
                case Com.Telrania.Sdk.Mediation.AdError _ when adError == Com.Telrania.Sdk.Mediation.AdError.ShowFailed:
                    return Telrania.AdManagement.AdError.ShowFailed;
                // Native errors not listed above map to Unknown, so a native Unknown and an
                // unlisted error look the same to the managed listener.
                default:
                    return Telrania.AdManagement.AdError.Unknown;
            }
        }
    }
}
