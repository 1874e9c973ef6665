/*
 * Groups the event sources used for signalling within the standalone tutorial: city selection,
 * round completion and round summary completion. Only CitySelected is a historical source.
 */
using Core.Events;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneTutorialEventAggregator
    {
        public readonly HistoricalEventSource CitySelected = new HistoricalEventSource();
        public readonly EventSource RoundCompleted = new EventSource();
        public readonly EventSource RoundSummaryCompleted = new EventSource();
    }
}
