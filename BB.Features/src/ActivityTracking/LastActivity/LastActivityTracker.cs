/*
 * Records the server time of the latest touch, release, drag-drop or swipe input and of the latest
 * tracked deep link, then reports them as a last-activity event from a periodic timer. If input
 * arrives while the timer is stopped, the timer restarts to fire at once, so the first activity
 * after idling is sent immediately. Later input collapses into one event per interval. Each send
 * clears both timestamps, and a tick with no recorded input stops the timer until the next input.
 */
using System;
using System.Threading;
using BB.Features.ActivityTracking.Common;
using BB.Features.Analytics.DeepLink;
using BB.UI;
using Monosyne.Events;

namespace BB.Features.ActivityTracking.LastActivity
{
    internal sealed class LastActivityTracker : ILastActivityTracker, IDisposable
    {
        private readonly IActivityTrackingAnalytics _activityTrackingAnalytics;
        private readonly IActivityTrackerSettings _activityTrackerSettings;
        private readonly IInputEventDispatcher _inputEventDispatcher;
        private readonly IDeepLinksTrackingService _deepLinksTrackingService;
        /// <summary>
        /// Created with no schedule, so it does not fire until ChangeTimerState calls Change.
        /// </summary>
        private readonly System.Threading.Timer _timer;
        
        /// <summary>
        /// Mirrors whether the timer is scheduled, letting ChangeTimerState ignore requests that
        /// would not change it.
        /// </summary>
        private bool _isTimerEnabled;
        private DateTime? _lastActivityTime;
        private DateTime? _lastDeepLinkTrackedTime;

        public LastActivityTracker(
            IActivityTrackingAnalytics activityTrackingAnalytics,
            IActivityTrackerSettings activityTrackerSettings,
            IInputEventDispatcher inputEventDispatcher,
            IDeepLinksTrackingService deepLinksTrackingService)
        {
            _activityTrackingAnalytics = activityTrackingAnalytics;
            _activityTrackerSettings = activityTrackerSettings;
            _inputEventDispatcher = inputEventDispatcher;
            _deepLinksTrackingService = deepLinksTrackingService;
            _timer = new System.Threading.Timer(OnTimerElapsed);
        }

        public void Start()
        {
            _deepLinksTrackingService.TrackUrl.SubscribeWithReplay(OnDeepLinkTracked);
            _inputEventDispatcher.PropagatingEvent += OnPropagatingEvent;
            
            ChangeTimerState(true);
        }
        
        public void Stop()
        {
            _deepLinksTrackingService.TrackUrl.Unsubscribe(OnDeepLinkTracked);
            _inputEventDispatcher.PropagatingEvent -= OnPropagatingEvent;
            
            ChangeTimerState(false);
        }

        public void Dispose()
        {
            Stop();
            _timer.Dispose();
        }

        private void OnDeepLinkTracked(string _)
        {
            _lastDeepLinkTrackedTime = ServerTime.Now;
        }
        
        private void OnPropagatingEvent(Event e)
        {
            if (e is TouchEvent || e is UpEvent || e is DragDropEvent || e is SwipeEvent)
            {
                _lastActivityTime = ServerTime.Now;
                // The immediate start applies only when the timer is stopped; while the timer
                // runs, this call returns early and the input waits for the next tick.
                ChangeTimerState(true, true);
            }
        }
        
        /// <summary>
        /// Timer callbacks run on a thread-pool thread, separate from the thread raising input
        /// events.
        /// </summary>
        private void OnTimerElapsed(object _)
        {
            if (_lastActivityTime != null)
            {
                SendLastActivity();
            }
            else
            {
                ChangeTimerState(false);
            }
        }
        
        private void SendLastActivity()
        {
            if (_lastActivityTime == null)
            {
                return;
            }
            
            _activityTrackingAnalytics.SendLastActivity(_lastActivityTime.Value, _lastDeepLinkTrackedTime);
            
            // A deep link recorded while idle stays pending and goes out with the next activity
            // event.
            _lastDeepLinkTrackedTime = null;
            _lastActivityTime = null;
        }
        
        private void ChangeTimerState(bool isEnabled, bool immediately = false)
        {
            if (_isTimerEnabled == isEnabled)
            {
                return;
            }

            _isTimerEnabled = isEnabled;
            if (_isTimerEnabled)
            {
                // Example with a 5000 ms interval: after Start, the first tick comes at 5000 ms,
                // while input after idling fires at 0 ms and then every 5000 ms.
                _timer.Change(immediately ? TimeSpan.Zero : _activityTrackerSettings.ActivitySendInterval, _activityTrackerSettings.ActivitySendInterval);
            }
            else
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }
    }
}
