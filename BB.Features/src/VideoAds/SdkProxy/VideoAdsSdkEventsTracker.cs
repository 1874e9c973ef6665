/*
 * Remembers the latest load event for each placement so callers can later ask which provider
 * served an ad that is already loaded. StartTracking must be called before anything is recorded. A
 * Loaded event then stores or replaces the entry, and a state change to unavailable removes it.
 * Dispose detaches both handlers.
 */
using System;
using Core.Utils;

namespace BB.Features.VideoAds.SdkProxy
{
    internal sealed class VideoAdsSdkEventsTracker : IVideoAdsSdkEventsTracker, IDisposable
    {
        private readonly IVideoAdsSdkEventsProxy _eventsProxy;
        /// <summary>
        /// Keyed by placement name and holding only the most recent load event for each one.
        /// </summary>
        private readonly ConcurrentDictionary<string, VideoAdsSdkAdLoadedEventModel> _placementStates = new ConcurrentDictionary<string, VideoAdsSdkAdLoadedEventModel>();

        public VideoAdsSdkEventsTracker(IVideoAdsSdkEventsProxy eventsProxy)
        {
            _eventsProxy = eventsProxy;
        }

        public void StartTracking()
        {
            _eventsProxy.Loaded += OnLoaded;
            _eventsProxy.StateChanged += OnStateChanged;
        }

        public bool TryGetLastLoadEvent(string placement, out VideoAdsSdkAdLoadedEventModel loadedEventModel)
        {
            return _placementStates.TryGetValue(placement, out loadedEventModel);
        }

        private void OnStateChanged(VideoAdsSdkStateChangedEventModel eventModel)
        {
            // Availability changes to true are ignored here; entries are added only by Loaded,
            // since only that event carries the provider name.
            if (!eventModel.IsAvailable)
            {
                _placementStates.TryRemove(eventModel.PlacementName, out _);
            }
        }

        private void OnLoaded(VideoAdsSdkAdLoadedEventModel eventModel)
        {
            // The indexer overwrites any earlier entry, so a reload from a different provider
            // replaces the stored provider.
            _placementStates[eventModel.PlacementName] = eventModel;
        }

        public void Dispose()
        {
            StopTracking();
        }

        private void StopTracking()
        {
            _eventsProxy.Loaded -= OnLoaded;
            _eventsProxy.StateChanged -= OnStateChanged;
        }
    }
}
