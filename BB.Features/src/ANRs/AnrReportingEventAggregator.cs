/*
 * Holds the single event source for ANRs from the previous session; the private constructor leaves
 * SharedInstance as the only instance.
 */
using Core.Events;

namespace BB.Features.ANRs
{
    public class AnrReportingEventAggregator
    {
        private AnrReportingEventAggregator()
        {
            
        }
        
        public HistoricalEventSource<AnrModel> AnrOccurredInPreviousSession { get; } = new HistoricalEventSource<AnrModel>();

        public static readonly AnrReportingEventAggregator SharedInstance = new AnrReportingEventAggregator();
    }
}
