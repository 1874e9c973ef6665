/*
 * Holds one shared event source that publishes updated dynamic configuration to its subscribers.
 */
using Core.Events;
using DynamicConfig;

namespace BB.DynamicConfig
{
    public class DynamicConfigEventAggregator
    {
        public readonly EventSource<IDynamicConfig> Updated = new EventSource<IDynamicConfig>();
    }
}
