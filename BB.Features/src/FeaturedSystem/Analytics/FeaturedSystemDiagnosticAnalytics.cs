/*
 * Sends featured-system diagnostic events to the event stream, but only while the diagnostic flag
 * is on. The flag is read again on every SendEvent call, so switching it takes effect without
 * rebuilding this object.
 */
using EventStream;
using static BB.GeneratedEvents;

namespace BB.Features.FeaturedSystem.Analytics
{
    public class FeaturedSystemDiagnosticAnalytics : IFeaturedSystemDiagnosticAnalytics
    {
        private readonly IFeaturedSystemDiagnosticSettings _featuredSystemDiagnosticSettings;
        private readonly IEventStream _eventStream;

        public FeaturedSystemDiagnosticAnalytics(
            IFeaturedSystemDiagnosticSettings featuredSystemDiagnosticSettings,
            IEventStream eventStream)
        {
            _featuredSystemDiagnosticSettings = featuredSystemDiagnosticSettings;
            _eventStream = eventStream;
        }

        public void SendEvent(string eventName, string context, string featureId)
        {
            if (_featuredSystemDiagnosticSettings.IsFeatureEnabled)
            {
                Event eventToSend = FEATURED_SYSTEM_DIAGNOSTIC_EVENT(eventName, context, featureId);
                // The result of SendAsync is neither awaited nor checked here.
                _eventStream.SendAsync(eventToSend);
            }
        }
    }
}
