/*
 * Reports video-ad events through three separate channels. A watch-button click becomes a custom
 * event on the game instrumentation facade. Playback start becomes a server call wrapped in a
 * network execution strategy. UI availability becomes a generated event on the event stream. The
 * strategy is built once in the constructor and reused for every playback-start report, while the
 * availability event reads elapsed times from the analytics context at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BB.Execution;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.ErrorHandling;
using BB.Features.VideoAds.Communication;

namespace BB.Features.VideoAds.Analytics
{
    internal class VideoAdsAnalytics : IVideoAdsAnalytics
    {
        private readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        private readonly IVideoAdsApi _videoAdsApi;
        private readonly IExecutionStrategy _strategy;
        private readonly global::EventStream.IEventStream _eventStream;
        private readonly IVideoAdsAnalyticsContext _videoAdsAnalyticsContext;

        public VideoAdsAnalytics(
            IGameInstrumentationFacade gameInstrumentationFacade,
            IVideoAdsApi videoAdsApi,
            INetworkExecutionStrategyBuilder executionStrategyBuilder,
            global::EventStream.IEventStream eventStream,
            IVideoAdsAnalyticsContext videoAdsAnalyticsContext)
        {
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _videoAdsApi = videoAdsApi;
            _eventStream = eventStream;
            _videoAdsAnalyticsContext = videoAdsAnalyticsContext;
            // The strategy is built once from ForSilentRequest with a fixed error code and
            // message, and every ReportStartPlayingVideoAds call shares it.
            _strategy = executionStrategyBuilder
                .ForSilentRequest(
                    100811,
                    "VideoAds send instrumentation has failed.")
                .Build();
        }

        public void ReportWatchVideoAdsClicked(string placement)
        {
            var customEventData = new Dictionary<string, object>
            {
                ["action"] = "watch_video_ads_clicked",
                ["source"] = placement
            };

            _gameInstrumentationFacade.SendCustomEvent("videoAds", customEventData);
        }

        /// <summary>
        /// Being async void, this method returns to its caller at the first await and gives it no
        /// task to await. What happens when the request fails is decided by the strategy built in
        /// the constructor.
        /// </summary>
        public async void ReportStartPlayingVideoAds(string placement)
        {
            await _strategy.ExecuteAsync(
                () => _videoAdsApi.SendStartPlayingVideoAdsInstrumentationAsync(placement),
                CancellationToken.None);
        }

        public void SendShowVideoAdsUiAvailabilityInstrumentation(
            string placement,
            bool canShow,
            string reason = null)
        {
            // Both elapsed times are read once here and cast to float seconds, so a two-minute
            // span becomes 120f. Either event then reports the same snapshot of both values.
            float timeSinceLastShow = (float)_videoAdsAnalyticsContext.GetTimeSinceLastShow().TotalSeconds;
            float timeSinceLastPreload = (float)_videoAdsAnalyticsContext.GetTimeSinceLastPreload().TotalSeconds;

            // canShow picks the event. True sends the ready event with the two times. False sends
            // the won't-be-shown event, which also carries reason; reason is null when the caller
            // omits it. The returned task is not awaited here.
            _eventStream.SendAsync(canShow
                ? GeneratedEvents.VIDEO_AD_UI_READY_TO_BE_SHOWN(placement, timeSinceLastShow, timeSinceLastPreload)
                : GeneratedEvents.VIDEO_AD_UI_WONT_BE_SHOWN(
                    placement,
                    timeSinceLastShow,
                    timeSinceLastPreload,
                    reason));
        }
    }
}
