/*
 * Exposes one event source, FeatureExpired, which carries a ulong payload.
 */
using Core.Events;

namespace BB.Features.Events
{
    public class FeaturedSystemEventAggregator
    {
        public readonly EventSource<ulong> FeatureExpired = new EventSource<ulong>();
    }
}
