/*
 * Wraps the cross-platform ad SDK for this feature: initialization, placement queries, loading and
 * showing rewarded videos. A subclass supplies the platform SDK through CreateSdkInstance.
 * InitializeAsync must run before the other methods because it assigns _sdk. The SDK singleton is
 * created only if none exists, and only then are the events listener registered and the tracker
 * started. When preloading is enabled, LoadVideoAdAsync answers from the tracker's last load event
 * and otherwise asks the SDK to load. SDK and service exceptions are translated into this
 * feature's own exception types, with an infrastructure exception used whenever the extractor can
 * find one.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.VideoAds.ErrorHandling;
using Telrania.AdManagement;
using Telrania.AdManagement.VideoAdsService.Data.Model;
using Telrania.Serialization;
using BB.Features.VideoAds.Models;
using System.Threading;
using XLog;
using BB.Utils;

namespace BB.Features.VideoAds.SdkProxy
{
    public abstract class VideoAdsSdkProxyBase : IVideoAdsSdkProxy
    {
        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdsSdkProxyBase));

        /// <summary>
        /// Static, so it is shared by all instances. It is assigned only in the branch that creates
        /// the SDK singleton, and IsVideoAdLoaded reads it.
        /// </summary>
        private static IPamSdk _platformSpecificSdk;

        private readonly IVideoAdsSettings _settings;
        private readonly GameSession _gameSession;
        private readonly IVideoAdsInfrastructureExceptionExtractor _videoAdsInfrastructureExceptionExtractor;
        private readonly Func<HttpClient> _httpClientFactory;
        private readonly IDtoFormatter _dtoFormatter;
        private readonly IVideoAdsSdkEventsProxy _sdkEventsProxy;
        private readonly IVideoAdsSdkEventsTracker _sdkEventsTracker;

        private CrossPlatformPamSdk _sdk;
        /// <summary>
        /// Per instance; makes repeated InitializeAsync calls return at once after the first call
        /// that completes.
        /// </summary>
        private bool _isInitialized;

        protected abstract IPamSdk CreateSdkInstance();

        protected VideoAdsSdkProxyBase(IVideoAdsSettings settings,
            GameSession gameSession,
            IVideoAdsInfrastructureExceptionExtractor videoAdsInfrastructureExceptionExtractor,
            Func<HttpClient> httpClientFactory,
            IDtoFormatter dtoFormatter,
            IVideoAdsSdkEventsProxy sdkEventsProxy,
            IVideoAdsSdkEventsTracker sdkEventsTracker)
        {
            _settings = settings;
            _gameSession = gameSession;
            _videoAdsInfrastructureExceptionExtractor = videoAdsInfrastructureExceptionExtractor;
            _httpClientFactory = httpClientFactory;
            _dtoFormatter = dtoFormatter;
            _sdkEventsProxy = sdkEventsProxy;
            _sdkEventsTracker = sdkEventsTracker;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task; the token is not used.
        /// </summary>
        public Task InitializeAsync(CancellationToken token)
        {
            if (_isInitialized)
            {
                return Task.CompletedTask;
            }

            // The singleton is created once per process. An instance that finds it already set
            // skips listener registration and tracker start, so SDK events still go only to the
            // proxy and tracker given to the instance that created it.
            if (CrossPlatformPamSdk.Instance == null)
            {
                Log.Debug($"Initializing Octopus SDK with appId {_settings.AppId}.");

                IPamSdk sdkInstance = CreateSdkInstance();
                // The listener is attached and the tracker started before Init, so any events
                // raised during Init already reach the proxy and the tracker.
                sdkInstance.AddAdsManagerListener(_sdkEventsProxy.SdkEventsListener);
                _platformSpecificSdk = sdkInstance;
                _sdkEventsTracker.StartTracking();
                CrossPlatformPamSdk.Init(sdkInstance);
            }

            // These calls run on each instance's first initialization, even when the singleton
            // already existed, so the user id, consent and app id reflect this instance's session
            // and settings.
            _sdk = CrossPlatformPamSdk.Instance;
            _sdk.SetUserId(_gameSession.UserProfile.UserId);
            _sdk.SetPrivacyConsent(_settings.CcpaSettings.PrivacyPolicyAccepted ? PrivacyConsent.PrivacyPolicyAccepted : PrivacyConsent.PrivacyPolicyNotAccepted);
            _sdk.EnableInfraVideoAdsSupport(_settings.VideoAdsBaseUrl, _httpClientFactory, _dtoFormatter);
            _sdk.Initialize(_settings.AppId);
            
            if (_settings.AdsPreloadingEnabled)
            {
                Log.Info($"Video Ads preloading started with SDK initialization.");
            }
            // Set only after every SDK call has returned. If one throws, the flag stays false and
            // a later call goes through the whole sequence again.
            _isInitialized = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Uses _sdk, which is null until InitializeAsync has run.
        /// </summary>
        public async Task<VideoAdsPlacementModel[]> GetPlacementsAsync(string[] placementsNames, CancellationToken token)
        {
            PlacementsDto placementsDto;

            try
            {
                Log.TraceFormat("Get info for placements {0}.", string.Join(",", placementsNames));
                placementsDto = await _sdk.GetInfraVideoAdsPlacementsAsync(placementsNames, token);
                Log.InfoFormat("Received placements {0}.", string.Join(",", placementsDto.placements.Select(PlacementDtoToString)));
            }
            catch (VideoAdsServiceApiException e)
            {
                var errorMessage = $"Failed to receive placements {string.Join(", ", placementsNames)}. Reason: {e.Message}.";
                Log.Warn(errorMessage);

                // If the extractor finds an application-level error, it becomes a
                // VideoAdsInfrastructureException. Otherwise the result is a generic service
                // exception, and the original exception is kept as the inner one in both cases.
                if (_videoAdsInfrastructureExceptionExtractor.TryExtractInfrastructureException(e, out var appException))
                {
                    throw new VideoAdsInfrastructureException(errorMessage, appException, e);
                }

                throw new VideoAdsServiceException(errorMessage + " Unexpected VideoAdsServiceApi exception received.", e);
            }

            return VideoAdsDtoConverter.ConvertPlacements(placementsDto);
        }

        /// <summary>
        /// Queries the platform-specific SDK directly and always for the rewarded video type.
        /// </summary>
        public bool IsVideoAdLoaded(string placementName)
        {
            bool isLoaded = _platformSpecificSdk.IsLoaded(AdType.REWARDED_VIDEO, placementName);

            Log.InfoFormat(
                "Received isLoaded state: video for placement '{0}' is loaded={1}.", placementName, isLoaded);

            return isLoaded;
        }

        private static string PlacementDtoToString(PlacementDto placement)
        {
            return $"Placement '{placement.type}' with status '{placement.status}', active since: {placement.activeInSec}, reward: {RewardDtoToString(placement.reward)}";
        }

        private static string RewardDtoToString(RewardDto reward)
        {
            var rewardDescription = string.Empty;
            // With null or empty sku units, the reward text is an empty string.
            if (!reward.skuUnits.IsNullOrEmpty())
            {
                rewardDescription = string.Join(",", reward.skuUnits.Select(SkuUnitDtoToString));
            }

            return rewardDescription;
        }

        private static string SkuUnitDtoToString(SkuUnitDto skuUnit)
        {
            return $"Reward unit with skuId: {skuUnit.skuId}, multiplier: {skuUnit.multiplier}, data: {skuUnit.data}.";
        }

        /// <summary>
        /// When preloading is enabled and the tracker holds a load event for the placement, this
        /// returns a completed task with that provider and makes no SDK call, even if
        /// IsVideoAdLoaded reported false; that case is only logged. With no stored event it logs
        /// and falls through to an on-demand load, which is also the only path when preloading is
        /// disabled.
        /// </summary>
        public Task<VideoAdModel> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, CancellationToken token)
        {
            if (_settings.AdsPreloadingEnabled)
            {
                if(!IsVideoAdLoaded(placementModel.Name))
                {
                    Log.Error("Incorrect usage of Octopus SDK. Video ad is expected to loaded.");
                }

                if (_sdkEventsTracker.TryGetLastLoadEvent(placementModel.Name, out var loadedEventModel))
                {
                    return Task.FromResult(new VideoAdModel(placementModel, loadedEventModel.ProviderName));
                }

                Log.Error("Unexpected behaviour from Octopus SDK. Expected to receive event for loaded video ad.");
            }

            return LoadVideoAdImplAsync(placementModel, token);
        }

        /// <summary>
        /// An AdException becomes a VideoAdsSdkException carrying the SDK error code; other
        /// exceptions propagate unchanged.
        /// </summary>
        private async Task<VideoAdModel> LoadVideoAdImplAsync(VideoAdsPlacementModel placementModel, CancellationToken token)
        {
            string placementName = placementModel.Name;

            try
            {
                Log.TraceFormat("Load rewarded video for placement {0}.", placementName);
                LoadVideoResult result = await _sdk.LoadRewardedVideoAsync(placementName, token);
                Log.InfoFormat("Successfully loaded rewarded video for placement {0} from provider {1}.", placementName, result.ProviderName);

                return new VideoAdModel(placementModel, result.ProviderName);
            }
            catch (AdException ex)
            {
                var errorMessage = $"Failed to load rewarded video for placement {placementName}. Reason: {ex.Message}.";
                Log.Warn(errorMessage);

                throw new VideoAdsSdkException(errorMessage, ex, ex.Error);
            }
        }

        public async Task<ShowVideoAdResultModel> ShowVideoAdAsync(VideoAdModel videoAdModel, CancellationToken token)
        {
            string placementName = videoAdModel.Placement.Name;

            try
            {
                Log.TraceFormat("Show rewarded video for placement {0}.", placementName);
                var result = await _sdk.ShowRewardedVideoAsync(placementName, token);
                Log.InfoFormat("Successfully shown rewarded video for placement {0}.", placementName);
                // The result reports only whether the video was completed.
                return new ShowVideoAdResultModel(result.Completed);
            }
            catch (AdException e)
            {
                var errorMessage = $"Failed to show rewarded video for placement {placementName} for provider {videoAdModel.ProviderName} due to SDK error. Reason: {e.Message}.";
                Log.Warn(errorMessage);

                throw new VideoAdsSdkException(errorMessage, e, e.Error);
            }
            catch (VideoAdsServiceApiException e)
            {
                var errorMessage = $"Failed to show rewarded video for placement {placementName} for provider {videoAdModel.ProviderName} due to Service error. Reason: {e.Message}.";
                Log.Warn(errorMessage);

                if (_videoAdsInfrastructureExceptionExtractor.TryExtractInfrastructureException(e, out var appException))
                {
                    throw new VideoAdsInfrastructureException(errorMessage, appException, e);
                }

                throw new VideoAdsSdkException(errorMessage + " Unexpected VideoAdsServiceApi exception received.", e, AdError.UNKNOWN);
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only when
        /// DEV_BUILD is defined.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void SetDebugLogsIfDevBuild()
        {
            _sdk.SetDebugLogEnabled(_settings.DebugLogEnabled);
        }
    }
}
