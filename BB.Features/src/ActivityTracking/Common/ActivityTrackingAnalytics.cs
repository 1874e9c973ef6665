/*
 * Builds last-activity and app-close analytics events and hands them to the event stream for
 * immediate sending, discarding any exception the send call throws.
 */
using System;
using BB.MonosyneExt;
using BB.Utils;
using EventStream;

namespace BB.Features.ActivityTracking.Common
{
    internal class ActivityTrackingAnalytics : IActivityTrackingAnalytics
    {
        private const string LastDeepLinkTrackedTimeKey = "last_deep_link_tracked_ts";
        private readonly IEventStream _eventStream;

        public ActivityTrackingAnalytics(IEventStream eventStream)
        {
            _eventStream = eventStream;
        }

        public void SendLastActivity(DateTime lastActivityTime, DateTime? lastDeepLinkTrackedTime)
        {
            // Both times go out as Unix milliseconds, and the deep-link key is attached only when
            // a deep-link time was passed; a null time leaves the event with the activity time
            // alone.
            SendImmediately(GeneratedEvents
                .LAST_ACTIVITY(lastActivityTime.ToUnixMillisecondsTime())
                .WithNotNull(LastDeepLinkTrackedTimeKey, lastDeepLinkTrackedTime?.ToUnixMillisecondsTime()));
        }

        public void SendAppClose()
        {
            SendImmediately(GeneratedEvents.APP_CLOSE());
        }

        private void SendImmediately(Event eventToSend)
        {
            // Swallowing errors keeps analytics failures from escaping into callers such as the
            // tracker's timer callback.
            try
            {
                _eventStream.SendImmediatelyAsync(eventToSend);
            }
            catch
            {
            }
        }
    }
}
