/*
 * Starts the video ads SDK once the feature is enabled, either immediately in Initialize or at the
 * first availability change that finds it enabled. Startup is fire-and-forget and runs under a
 * token that Dispose cancels. After a successful start it stamps the preloading time when
 * preloading is on, then triggers the popup placement fetch through the facade.
 */
using System;
using System.Threading;

using BB.Features.VideoAds.Analytics;
using BB.Features.VideoAds.SdkProxy;

using XLog;
using Logger = XLog.Logger;

namespace BB.Features.VideoAds
{
    internal sealed class VideoAdsInitializer : IVideoAdsInitializer
    {
        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdsInitializer));

        private readonly IVideoAdsSettings _settings;
        private readonly IVideoAdsSdkProxy _videoAdsSdkProxy;
        private readonly IVideoAdsFacade _videoAdsFacade;
        private readonly CancellationTokenSource _disposeCts;
        private readonly CancellationToken _disposeToken;
        private readonly IVideoAdsAnalyticsContext _videoAdsAnalyticsContext;

        public VideoAdsInitializer(IVideoAdsSettings settings, IVideoAdsSdkProxy videoAdsSdkProxy, IVideoAdsFacade videoAdsFacade, IVideoAdsAnalyticsContext videoAdsAnalyticsContext)
        {
            _settings = settings;
            _videoAdsSdkProxy = videoAdsSdkProxy;
            _videoAdsFacade = videoAdsFacade;
            _videoAdsAnalyticsContext = videoAdsAnalyticsContext;
            _disposeCts = new CancellationTokenSource();
            _disposeToken = _disposeCts.Token;
        }

        /// <summary>
        /// If the feature is off, this waits for the settings event instead. The handler
        /// unsubscribes itself once it starts the SDK, so that path starts it at most once.
        /// </summary>
        public void Initialize()
        {
            if (_settings.FeatureEnabled)
            {
                InitializeInternal();
                return;
            }

            _settings.FeatureAvailabilityChanged += OnFeatureAvailabilityChanged;
        }

        /// <summary>
        /// Removing a handler that was never added or was already removed has no effect. Cancelling
        /// the token signals a pending InitializeAsync and makes InitializeInternal skip its
        /// follow-up steps.
        /// </summary>
        public void Dispose()
        {
            _settings.FeatureAvailabilityChanged -= OnFeatureAvailabilityChanged;
            _disposeCts.Cancel();
            _disposeCts.Dispose();
        }

        /// <summary>
        /// Changes that leave the feature disabled keep the subscription, so a later enable still
        /// starts the SDK.
        /// </summary>
        private void OnFeatureAvailabilityChanged()
        {
            if (_settings.FeatureEnabled)
            {
                InitializeInternal();
                _settings.FeatureAvailabilityChanged -= OnFeatureAvailabilityChanged;
                return;
            }
        }

        /// <summary>
        /// Async void is fire and forget. Cancellation is caught here, and any other exception from
        /// the service start is logged and ignored.
        /// </summary>
        private async void InitializeInternal()
        {
            try
            {
                Log.Info("Initializing Video Ads.");
                await _videoAdsSdkProxy.InitializeAsync(_disposeToken);

                Log.Info("Initialization finished.");
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception e)
            {
                Log.Error("Video Ads initialization failed: " + e);
                return;
            }

            // A Dispose that arrives during an otherwise successful start still ends here, so
            // neither the preloading stamp nor the placement fetch runs after disposal.
            if (_disposeToken.IsCancellationRequested)
            {
                return;
            }

            if (_settings.AdsPreloadingEnabled)
            {
                _videoAdsAnalyticsContext.SetLastTimeVideoStartedPreloading(Time.Now);
            }

            // Reached only after a successful start without disposal, so the fetch goes to an
            // initialized proxy.
            TriggerFsPlacementsSegmentationUpdate();
        }

        /// <summary>
        /// Async void, so the fetch runs without holding up the rest of startup; it is bound to the
        /// same dispose token.
        /// </summary>
        private async void TriggerFsPlacementsSegmentationUpdate()
        {
            await _videoAdsFacade.TriggerFsPlacementsSegmentationUpdateAsync(_disposeToken);
        }
    }
}
