/*
 * Holds three event sources that parts of the standalone tutorial share to signal city selection,
 * round completion and round summary completion.
 */
using Core.Events;

namespace BB.App.StandaloneRound.Infrastructure
{
    internal class StandaloneTutorialEventAggregator
    {
        public readonly HistoricalEventSource CitySelected = new HistoricalEventSource();
        public readonly EventSource RoundCompleted = new EventSource();
        public readonly EventSource RoundSummaryCompleted = new EventSource();
    }
}
