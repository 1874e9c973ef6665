/*
 * Shares a single event through which a store tab switch is requested.
 */
using BB.Features.Store.Models;
using Core.Events;

namespace BB.Features.Store.Common
{
    public class StoreEventAggregator
    {
        public readonly EventSource<StoreTab> SwitchTabRequested = new EventSource<StoreTab>();
    }
}
