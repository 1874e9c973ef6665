/*
 * Accepts store update requests, each tagged with a StoreUpdatingReason.
 */
using BB.Features.Store.Analytics;

namespace BB.Features.Store.MainPopup
{
    public interface IStoreUpdateRequestAggregator
    {
        void RequestUpdate(StoreUpdatingReason updatingReason);
    }
}
