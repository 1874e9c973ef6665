/*
 * Holds the shared event source that is raised when a powerup gift reward from the store is
 * received.
 */
using Core.Events;

namespace BB.Features.Ftue.Infrastructure
{
    public class FtueEventAggregator
    {
        public readonly HistoricalEventSource StorePowerupGiftRewardReceived = new HistoricalEventSource();
    }
}
