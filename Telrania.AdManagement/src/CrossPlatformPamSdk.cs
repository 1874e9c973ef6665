/*
 * Public entry point over a platform ad SDK, created once through Init and reached through
 * Instance. The constructor registers one EventfulAdsListener with the platform SDK and hands it
 * to the routine factory, so every load or show routine listens on it; three of its events are
 * re-raised as this class's own events. The async load and show calls each create a routine, await
 * its Completion and dispose it, which removes its listener handlers. Enabling video ads support
 * builds a server API that later show routines and the placements query use, while the remaining
 * methods pass straight to the platform SDK.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Telrania.AdManagement.VideoAdsService;
using Telrania.AdManagement.VideoAdsService.Data.Model;
using Telrania.Serialization;

namespace Telrania.AdManagement
{
    public class CrossPlatformPamSdk
    {
        private readonly IPamSdk _platformSdk;
        private readonly EventfulAdsListener _adsListener;
        private readonly AsyncRoutineFactory _asyncRoutineFactory;
        private IVideoAdsServiceApi _videoAdsServiceApi;

        /// <summary>
        /// Null until Init runs, and Init is the only setter.
        /// </summary>
        public static CrossPlatformPamSdk Instance { get; private set; }

        /// <summary>
        /// Each event starts with an empty handler, so OnOpened and the other relays can raise it
        /// without a subscriber check.
        /// </summary>
        public event Action<string, AdType> Opened = (p, a) => {};
        public event Action<string, AdType> Impression = (p, a) => {};
        public event Action<string, AdType, AdState> StateChanged = (p, a, s) => {};

        private CrossPlatformPamSdk(IPamSdk platformSdk)
        {
            _platformSdk = platformSdk;
            _adsListener = new EventfulAdsListener();
            _platformSdk.AddAdsManagerListener(_adsListener);
            _asyncRoutineFactory = new AsyncRoutineFactory(platformSdk, _adsListener);

            _adsListener.Opened += OnOpened;
            _adsListener.Impression += OnImpression;
            _adsListener.StateChanged += OnStateChanged;
        }

        public static void Init(IPamSdk platformSdk)
        {
            // A second call throws, so Instance never changes once set.
            if (Instance != null)
            {
                throw new InvalidOperationException("Init can be called only once");
            }

            Instance = new CrossPlatformPamSdk(platformSdk);
        }

        public void Initialize(string appId)
        {
            _platformSdk.Initialize(appId);
        }

        public void EnableInfraVideoAdsSupport(
            string videoAdsServerBaseUrl,
            Func<HttpClient> httpClientFactory,
            IDtoFormatter dtoFormatter)
        {
            // Each call builds a new API object and hands it to the factory; routines already
            // created keep the one they were given.
            _videoAdsServiceApi = VideoAdsServiceApiFactory.CreateFromHttpClient(
                videoAdsServerBaseUrl, httpClientFactory, dtoFormatter);

            _asyncRoutineFactory.VideoAdsServiceApi = _videoAdsServiceApi;
        }

        public async Task<PlacementsDto> GetInfraVideoAdsPlacementsAsync(
            string[] placementNames, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The show routine skips server calls when support is off, but this query requires it.
            if (_videoAdsServiceApi == null)
            {
                throw new InvalidOperationException("You should call EnableInfraVideoAdsSupport before using this API");
            }

            try
            {
                return await _videoAdsServiceApi.GetPlacementsAsync(placementNames, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through unchanged so callers can tell it apart; every other
                // failure is wrapped in VideoAdsServiceApiException with the original as inner
                // exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new VideoAdsServiceApiException("Failed to get placements", ex);
            }
        }

        public bool IsRewardedVideoLoaded(string placementName)
        {
            return _platformSdk.IsLoaded(AdType.RewardedVideo, placementName);
        }

        public async Task<LoadVideoResult> LoadRewardedVideoAsync(
            string placementName = PlacementNames.DefaultRewarded,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The using block disposes the routine even when Completion faults or is cancelled, so
            // its handlers always leave the shared listener.
            using (var loadRewardedVideoRoutine = _asyncRoutineFactory.CreateLoadRoutine(placementName, AdType.RewardedVideo, cancellationToken))
            {
                return await loadRewardedVideoRoutine.Completion;
            }
        }

        public async Task<ShowVideoResult> ShowRewardedVideoAsync(
            string placementName = PlacementNames.DefaultRewarded,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // With no video ads support enabled, the routine gets a null API and only drives the
            // platform SDK.
            using (var showRewardedVideoRoutine = 
                _asyncRoutineFactory.CreateShowRewardedVideoRoutine(placementName, cancellationToken))
            {
                return await showRewardedVideoRoutine.Completion;
            }
        }

        public int GetPamSdkVersion()
        {
            return _platformSdk.GetPamSdkVersion();
        }

        public void SetServerCallbackData(string data)
        {
            _platformSdk.SetServerCallbackData(data);
        }

        public void SetUserId(string userId)
        {
            _platformSdk.SetUserId(userId);
        }

        public void SetCustomProperty(string name, string value)
        {
            _platformSdk.SetCustomProperty(name, value);
        }

        public void SetPrivacyConsent(PrivacyConsent consent)
        {
            _platformSdk.SetPrivacyConsent(consent);
        }

        public void SetPrivacyConsent(PrivacyConsent consent, AdNetworkType adNetworkType)
        {
            _platformSdk.SetPrivacyConsent(consent, adNetworkType);
        }

        public void SetUserUnderAgeOfConsent(bool isUnderAge)
        {
            _platformSdk.SetUserUnderAgeOfConsent(isUnderAge);
        }

        public void TestIntegration()
        {
            _platformSdk.TestIntegration();
        }

        public void SetDebugLogEnabled(bool isDebugLogEnabled)
        {
            _platformSdk.SetDebugLogEnabled(isDebugLogEnabled);
        }

        private void OnOpened(string placementName, AdType adType)
        {
            Opened(placementName, adType);
        }

        private void OnImpression(string placementName, AdType adType)
        {
            Impression(placementName, adType);
        }

        private void OnStateChanged(string placementName, AdType adType, AdState state)
        {
            StateChanged(placementName, adType, state);
        }
    }
}
