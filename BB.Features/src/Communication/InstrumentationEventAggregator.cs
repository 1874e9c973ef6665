/*
 * Holds one event source for the first view being displayed.
 */
using Core.Events;

namespace BB.Features.Communication
{
    public sealed class InstrumentationEventAggregator
    {
        public readonly EventSource FirstViewDisplayed = new EventSource();
    }
}
