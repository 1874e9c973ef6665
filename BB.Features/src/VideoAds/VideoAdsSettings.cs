/*
 * Holds video ads configuration: three feature flags and three dynamic config values, all read at
 * construction, plus the CCPA settings passed in. Only the main feature flag is observed and
 * refreshed later. The instance registers itself as an observer in its constructor and unregisters
 * in Dispose. FeatureAvailabilityChanged tells listeners such as VideoAdsInitializer to re-read
 * FeatureEnabled.
 */
using System;
using XLog;
using DynamicConfig;
using BB.Features.FeatureFlags;
using BB.Features.VideoAds.Ccpa.Common;

namespace BB.Features.VideoAds
{
    internal sealed class VideoAdsSettings : IVideoAdsSettings, IFeatureFlagsObserver
    {
        private const string VideoAdsFeature = "video_ads_enabled";
        private const string VideoAdsDiagnosticsFeature = "video_ads_diagnostics_enabled";
        private const string VideoAdsPreloadingFeature = "video_ads_preloading_enabled";

        private readonly IFeatureFlagsFacade _facade;

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check before anyone
        /// subscribes.
        /// </summary>
        public event Action FeatureAvailabilityChanged = () =>
        {
        };

        public VideoAdsSettings(IDynamicConfig dynamicConfig, IFeatureFlagsFacade featureFlagsFacade, ICcpaSettings ccpaSettings)
        {
            _facade = featureFlagsFacade;
            CcpaSettings = ccpaSettings;
            _facade.RegisterObserver(this);

            FeatureEnabled = featureFlagsFacade.IsFeatureEnabled(VideoAdsFeature);
            DebugLogEnabled = _facade.IsFeatureEnabled(VideoAdsDiagnosticsFeature);
            AdsPreloadingEnabled = _facade.IsFeatureEnabled(VideoAdsPreloadingFeature);

            AppId = dynamicConfig.Get<string>("advertisement:app_id");
            VideoAdsBaseUrl = dynamicConfig.Get<string>("stage_data:infra_video_ads_service_url");
            RewardingMessagesWaitingTimeMs = dynamicConfig.Get<int>("advertisement:rewarding_messages_waiting_time_ms");
        }

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            return featureFlag == VideoAdsFeature;
        }

        /// <summary>
        /// The event is raised on every call, even for another flag, but FeatureEnabled is re-read
        /// only for the main flag.
        /// </summary>
        public void OnFeatureFlagChanged(string featureFlag)
        {
            if (featureFlag == VideoAdsFeature)
            {
                FeatureEnabled = _facade.IsFeatureEnabled(VideoAdsFeature);
            }
            FeatureAvailabilityChanged();
        }

        public string AppId { get; }

        public string VideoAdsBaseUrl { get; }

        public int RewardingMessagesWaitingTimeMs { get; }

        public ICcpaSettings CcpaSettings { get; }

        /// <summary>
        /// The only flag that changes after construction. DebugLogEnabled and AdsPreloadingEnabled
        /// keep their constructor values for the life of the instance.
        /// </summary>
        public bool FeatureEnabled { get; private set; }

        public bool DebugLogEnabled { get; }

        public bool AdsPreloadingEnabled { get; }

        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
