// Stand-in for the in-house ad mediation SDK's Android binding (Com.Telrania.Sdk.Mediation, "Pam"): no ad network is reachable, so every load fails with NoFill, every show fails, and nothing is ever loaded.
using System.Collections.Generic;
using Android.App;

namespace Com.Telrania.Sdk.Common.Proguard
{
    /// <summary>Marks a class that the SDK's code shrinker must keep.</summary>
    public interface IKeep
    {
    }
}

namespace Com.Telrania.Sdk.Mediation
{
    public enum AdType
    {
        Interstitial,
        RewardedVideo
    }

    public enum AdState
    {
        NotAvailable,
        Loading,
        Available,
        Showing
    }

    public enum AdError
    {
        Unknown,
        NoFill,
        Timeout,
        NetworkError,
        InvalidRequest,
        InternalError,
        ServerError,
        LoadTooFrequently,
        Disabled,
        NotConfigured,
        ShowFailed
    }

    public enum AdNetworkType
    {
        Fan,
        Admob,
        Unity,
        Vungle,
        Applovin,
        Ironsource
    }

    public class Reward : Java.Lang.Object
    {
        public Reward(string name, string amount)
        {
            Name = name;
            Amount = amount;
        }

        public string Name { get; }
        public string Amount { get; }
    }

    public interface IAdsListener : Android.Runtime.IJavaObject
    {
        void OnClicked(string placementName, AdType adType);
        void OnClosed(string placementName, AdType adType);
        void OnFailedToLoad(string placementName, AdType adType, AdError adError);
        void OnFailedToShow(string placementName, AdType adType, AdError adError);
        void OnImpression(string placementName, AdType adType);
        void OnLoaded(string placementName, AdType adType, string loadedProviderName);
        void OnOpened(string placementName, AdType adType);
        void OnRewardedVideoCompleted(string placementName, Reward reward);
        void OnStateChanged(string placementName, AdType adType, AdState adState);
    }

    public static class Pam
    {
        private static readonly List<IAdsListener> Listeners = new List<IAdsListener>();

        public enum PrivacyConsent
        {
            Unknown,
            Restricted,
            NonRestricted
        }

        public static int PamSdkVersion => 0;

        public static string ServerCallbackData { get; set; }

        public static void Init(Activity activity, string appId)
        {
        }

        public static void AddAdsManagerListener(IAdsListener listener)
        {
            lock (Listeners)
            {
                Listeners.Add(listener);
            }
        }

        public static void EnableInfraVideoAdsSupport(string videoAdsServerBaseUrl)
        {
        }

        public static void SetInfraVideoAdsJwtToken(string jwtToken)
        {
        }

        /// <summary>No placement has an ad.</summary>
        public static string GetInfraVideoAdsPlacementsJson(string[] placementNames) => "[]";

        public static bool IsLoaded(AdType adType) => false;

        public static bool IsLoaded(AdType adType, string placementName) => false;

        public static void LoadInterstitial(Activity activity, string placementName) => FailLoad(placementName, AdType.Interstitial);

        public static void LoadRewardedVideo(Activity activity, string placementName) => FailLoad(placementName, AdType.RewardedVideo);

        public static void ShowInterstitial(string placementName) => FailShow(placementName, AdType.Interstitial);

        public static void ShowRewardedVideo(string placementName) => FailShow(placementName, AdType.RewardedVideo);

        public static void StartPreloading(Activity activity)
        {
        }

        public static void TestIntegration(Activity activity)
        {
        }

        public static void SetCustomProperty(string name, string value)
        {
        }

        public static void SetDebugLogEnabled(bool isDebugLogEnabled)
        {
        }

        public static void SetPrivacyConsent(Activity activity, PrivacyConsent consent)
        {
        }

        public static void SetPrivacyConsent(Activity activity, PrivacyConsent consent, AdNetworkType adNetworkType)
        {
        }

        public static void SetUserId(string userId)
        {
        }

        public static void SetUserUnderAgeOfConsent(Activity activity, bool isUnderAge)
        {
        }

        private static void FailLoad(string placementName, AdType adType)
        {
            foreach (var listener in Snapshot())
            {
                listener.OnStateChanged(placementName, adType, AdState.NotAvailable);
                listener.OnFailedToLoad(placementName, adType, AdError.NoFill);
            }
        }

        private static void FailShow(string placementName, AdType adType)
        {
            foreach (var listener in Snapshot())
            {
                listener.OnFailedToShow(placementName, adType, AdError.ShowFailed);
            }
        }

        private static IAdsListener[] Snapshot()
        {
            lock (Listeners)
            {
                return Listeners.ToArray();
            }
        }
    }
}
