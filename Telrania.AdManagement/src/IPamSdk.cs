/*
 * Interface over the native ad SDK that CrossPlatformPamSdk and the routines drive. Load and show
 * calls return at once, and their outcome arrives later through the IAdsListener added with
 * AddAdsManagerListener. That is why the routines await a completion source instead of a return
 * value.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Telrania.AdManagement
{
    public interface IPamSdk
    {
        void Initialize(string appId);
        void StartPreloading();
        /// <summary>
        /// Placement arguments default to the names in PlacementNames, the same defaults the async
        /// wrappers use.
        /// </summary>
        void LoadInterstitial(string placementName = PlacementNames.DefaultInterstitial);
        void ShowInterstitial(string placementName = PlacementNames.DefaultInterstitial);
        void LoadRewardedVideo(string placementName = PlacementNames.DefaultRewarded);
        void ShowRewardedVideo(string placementName = PlacementNames.DefaultRewarded);
        bool IsLoaded(AdType adType);
        bool IsLoaded(AdType adType, string placementName);
        void AddAdsManagerListener(IAdsListener listener);
        void EnableInfraVideoAdsSupport(string videoAdsServerBaseUrl);
        void SetInfraVideoAdsJwtToken(string jwtToken);
        Task<string> GetInfraVideoAdsPlacementJsonAsync(string[] placementNames, CancellationToken cancellationToken);
        void SetServerCallbackData(string data);
        int GetPamSdkVersion();
        void SetUserId(string userId);
        void SetCustomProperty(string name, string value);
        void SetPrivacyConsent(PrivacyConsent consent);
        void SetPrivacyConsent(PrivacyConsent consent, AdNetworkType adNetworkType);
        void SetUserUnderAgeOfConsent(bool isUnderAge);
        void TestIntegration();
        void SetDebugLogEnabled(bool isDebugLogEnabled);
    }
}
