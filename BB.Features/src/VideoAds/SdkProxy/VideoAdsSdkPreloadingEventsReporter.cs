/*
 * Times how long each placement takes to preload and reports load failures.
 * StartReportingSdkEvents records a global start time and subscribes to the proxy. The first time
 * a placement becomes available it is given that start time, and a later Loaded sends
 * VIDEO_AD_PRELOADED with the elapsed seconds. A state change to unavailable, or a load failure,
 * resets the placement's start to the current time, so the next load is timed from that moment.
 * Each load failure is also passed to the silent error handler with a fixed code and a context
 * holding the SDK error.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.VideoAds.ErrorHandling;
using EventStream;
using Telrania.AdManagement;
using System;
using System.Collections.Generic;

namespace BB.Features.VideoAds.SdkProxy
{
    internal sealed class VideoAdsSdkPreloadingEventsReporter : IVideoAdsSdkPreloadingEventsReporter, IDisposable
    {
        /// <summary>
        /// Fixed code given to every ReportableError raised for a failed preload.
        /// </summary>
        private const int FailedToPreloadErrorCode = 100820;

        private readonly IVideoAdsSdkEventsProxy _sdkEventsProxy;
        private readonly ISilentErrorHandler _errorHandler;
        private readonly IEventStream _eventStream;

        /// <summary>
        /// Captured once in StartReportingSdkEvents; used as the start for any placement seen
        /// available for the first time.
        /// </summary>
        private DateTime _preloadingStartedTime;
        /// <summary>
        /// Start time per placement. An entry is added by the first available state change, or by a
        /// reset after unavailability or failure. Entries are never removed.
        /// </summary>
        private readonly Dictionary<string, DateTime> _placementsPreloadingStartTime = new Dictionary<string, DateTime>();

        public VideoAdsSdkPreloadingEventsReporter(IVideoAdsSdkEventsProxy sdkEventsProxy, ISilentErrorHandler errorHandler, IEventStream eventStream)
        {
            _sdkEventsProxy = sdkEventsProxy;
            _errorHandler = errorHandler;
            _eventStream = eventStream;
        }

        public void StartReportingSdkEvents()
        {
            _preloadingStartedTime = Time.Now;

            _sdkEventsProxy.FailedToLoad += OnFailedToLoad;
            _sdkEventsProxy.StateChanged += OnStateChanged;
            _sdkEventsProxy.Loaded += OnLoaded;
        }

        public void Dispose()
        {
            StopReportingSdkEvents();
        }

        private void OnLoaded(VideoAdsSdkAdLoadedEventModel eventModel)
        {
            string placementName = eventModel.PlacementName;
            // A placement with no entry yet sends nothing. For example, a Loaded that arrives
            // before any state change or failure for that placement is not reported.
            if (TryGetPreloadingStartTimeForPlacement(placementName, out var preloadingStartedTime))
            {
                // Example: reporting starts at 10:00:00, the placement becomes available and gets
                // that time, and Loaded arrives at 10:00:03, so the event carries 3.0 seconds.
                var eventTimeInSec = (float)(Time.Now - preloadingStartedTime).TotalSeconds;
                var videoAdPreloadedEvent = GeneratedEvents.VIDEO_AD_PRELOADED(placementName, eventModel.ProviderName, eventTimeInSec);
                _eventStream.SendAsync(videoAdPreloadedEvent);
            }
        }

        private void OnStateChanged(VideoAdsSdkStateChangedEventModel eventModel)
        {
            string placement = eventModel.PlacementName;
            bool isVideoAdLoaded = eventModel.IsAvailable;
            // Only the first availability seeds the global start. A later availability keeps the
            // existing entry, so a start time reset by an earlier unavailability or failure is not
            // overwritten with the older global time.
            if (isVideoAdLoaded && !_placementsPreloadingStartTime.ContainsKey(placement))
            {
                _placementsPreloadingStartTime[placement] = _preloadingStartedTime;
            }
            else if (!isVideoAdLoaded)
            {
                ResetPreloadingTimeForPlacement(placement);
            }
        }

        private void OnFailedToLoad(VideoAdsSdkFailedToLoadEventModel eventModel)
        {
            // The reset happens before reporting, so the next successful load for this placement
            // is timed from the failure.
            ResetPreloadingTimeForPlacement(eventModel.PlacementName);
            ReportFailedToPreloadError(eventModel);
        }

        private void ReportFailedToPreloadError(VideoAdsSdkFailedToLoadEventModel eventModel)
        {
            var errorDescription = $"Video is not loaded during its preloading. SDK error: {eventModel.AdError.ToStringError()}; {eventModel.AdError.ToHumanReadableString()}";
            // The ErrorContext attaches the raw AdError and the placement to the report, in
            // addition to the text description.
            var error = new ReportableError(FailedToPreloadErrorCode, errorDescription, null)
            {
                ErrorContext = new VideoAdsLoadErrorContext(eventModel.AdError, eventModel.PlacementName)
            };
         
            _errorHandler.Handle(error);
        }

        private bool TryGetPreloadingStartTimeForPlacement(string placement, out DateTime startTime)
        {
            return _placementsPreloadingStartTime.TryGetValue(placement, out startTime);
        }

        private void ResetPreloadingTimeForPlacement(string placementName)
        {
            // The start is set to now rather than removed, so the placement keeps an entry and its
            // next Loaded is still reported, measured from this moment.
            _placementsPreloadingStartTime[placementName] = Time.Now;
        }

        private void StopReportingSdkEvents()
        {
            _sdkEventsProxy.FailedToLoad -= OnFailedToLoad;
            _sdkEventsProxy.StateChanged -= OnStateChanged;
            _sdkEventsProxy.Loaded -= OnLoaded;
        }
    }
}
