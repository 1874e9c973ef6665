/*
 * Analytics sink for the store's lifecycle: opening, tab clicks and changes, refreshes, balance
 * updates, closing and impressions. Every method returns void, so callers never wait on a send.
 * Refreshes carry a StoreUpdatingReason. Impressions carry a StoreImpressionType, the tab's
 * read-only context dictionary and the opening context.
 */
using BB.Features.Store.Models;
using System.Collections.ObjectModel;
using BB.Features.Store.Impression;

namespace BB.Features.Store.Analytics
{
    internal interface IStoreAnalytics
    {
        void SendStoreIsOpening(StoreModel storeModel, StoreTab storeTab);
        void SendStoreIsClosing();
        void SendStoreIsShownWithError(StoreModel storeModel);
        void SendStoreTabClicked(StoreTab storeTab);
        void SendStoreTabSwitchEventReceived(StoreTab storeTab);
        void SendStoreTabIsChanging(StoreTab storeTabFrom, StoreTab storeTabTo);
        void SendStoreIsUpdating(StoreUpdatingReason reason);
        void SendStoreBalanceIsUpdatingOnExpiredBoost();
        void SendStoreBalanceIsUpdatingOnPaymentComplete(StoreTab storeTab);
        
        void SendStoreImpression(StoreTab storeTab, StoreImpressionType storeImpressionType, ReadOnlyDictionary<string, string> storeTabContext, StoreOpeningContext storeOpeningContext);
    }
}
