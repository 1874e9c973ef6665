/*
 * An event carrying the store tab to show and a StoreOpeningContext, both assigned once in the
 * constructor.
 */
using BB.Controllers;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;

namespace BB.Features.Events
{
    public class OpenStoreEvent : IEvent
    {
        public readonly StoreTab StoreTab;
        public readonly StoreOpeningContext StoreOpeningContext;

        public OpenStoreEvent(StoreTab tab, StoreOpeningContext storeOpeningContext)
        {
            StoreTab = tab;
            StoreOpeningContext = storeOpeningContext;
        }
    }
}
