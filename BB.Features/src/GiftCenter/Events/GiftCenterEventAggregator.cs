/*
 * Holds two shared event sources: GiftCenterOpened with no payload, and GiftCenterClosed carrying
 * a GiftCenterResult.
 */
using Core.Events;

namespace BB.Features.GiftCenter.Events
{
    public class GiftCenterEventAggregator
    {
        public readonly EventSource GiftCenterOpened = new EventSource();
        public readonly EventSource<GiftCenterResult> GiftCenterClosed = new EventSource<GiftCenterResult>();
    }
}
