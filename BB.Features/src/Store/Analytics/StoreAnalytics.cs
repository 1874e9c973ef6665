/*
 * Turns store UI actions into generated analytics events and sends each one to the event stream
 * without awaiting it. Most methods build one event from tab names and store context serialized as
 * JSON. SendStoreIsUpdating maps each updating reason to its own event, and SendStoreImpression
 * also starts the impression-logging command before sending its event.
 */
using System.Collections.ObjectModel;
using System.Threading;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Utils;
using Core.Utils;
using EventStream;

namespace BB.Features.Store.Analytics
{
    internal class StoreAnalytics : IStoreAnalytics
    {
        private readonly IStoreLogImpressionCommand _storeLogImpressionCommand;
        private readonly global::EventStream.IEventStream _eventStream;

        public StoreAnalytics(IStoreLogImpressionCommand storeLogImpressionCommand, global::EventStream.IEventStream eventStream)
        {
            _storeLogImpressionCommand = storeLogImpressionCommand;
            _eventStream = eventStream;
        }

        /// <summary>
        /// The store context is sent as a JSON string, and the tab as its enum name.
        /// </summary>
        public void SendStoreIsOpening(StoreModel storeModel, StoreTab storeTab)
        {
            var eventData = GeneratedEvents.STORE_IS_OPENING(storeModel.GetStoreContext().ToJsonStringValue(), storeTab.ToString());
            SendEventToEventStream(eventData);
        }

        public void SendStoreIsClosing()
        {
            var eventData = GeneratedEvents.STORE_IS_CLOSING();
            SendEventToEventStream(eventData);
        }

        public void SendStoreIsShownWithError(StoreModel storeModel)
        {
            var eventData = GeneratedEvents.STORE_IS_SHOWN_WITH_ERROR(storeModel.GetStoreContext().ToJsonStringValue());
            SendEventToEventStream(eventData);
        }

        public void SendStoreTabClicked(StoreTab storeTab)
        {
            var eventData = GeneratedEvents.STORE_TAB_CLICKED(storeTab.ToString());
            SendEventToEventStream(eventData);
        }

        public void SendStoreTabSwitchEventReceived(StoreTab storeTab)
        {
            var eventData = GeneratedEvents.STORE_TAB_SWITCH_EVENT_RECEIVED(storeTab.ToString());
            SendEventToEventStream(eventData);
        }

        public void SendStoreTabIsChanging(StoreTab storeTabFrom, StoreTab storeTabTo)
        {
            var eventData = GeneratedEvents.STORE_TAB_IS_CHANGING(storeTabFrom.ToString(), storeTabTo.ToString());
            SendEventToEventStream(eventData);
        }

        /// <summary>
        /// Each reason has its own event, except CashPurchaseMade and PurchaseRecovered, which
        /// share the after-purchase event.
        /// </summary>
        public void SendStoreIsUpdating(StoreUpdatingReason reason)
        {
            switch (reason)
            {
                case StoreUpdatingReason.UserTierChanged:
                    var eventUserTierChanged = GeneratedEvents.STORE_IS_UPDATING_ON_CHANGED_USER_TIER();
                    SendEventToEventStream(eventUserTierChanged);
                    break;

                case StoreUpdatingReason.CashPurchaseMade:
                case StoreUpdatingReason.PurchaseRecovered:
                    var eventPurchaseMade = GeneratedEvents.STORE_IS_UPDATING_AFTER_PURCHASE();
                    SendEventToEventStream(eventPurchaseMade);
                    break;

                case StoreUpdatingReason.SaleExpired:
                    var eventSaleExpired = GeneratedEvents.STORE_IS_UPDATING_ON_SALE_TIMER_EXPIRED();
                    SendEventToEventStream(eventSaleExpired);
                    break;

                case StoreUpdatingReason.TabWithInvalidSaleChanged:
                    var eventStoreTabChanged = GeneratedEvents.STORE_IS_UPDATING_ON_CHANGED_TAB();
                    SendEventToEventStream(eventStoreTabChanged);
                    break;

                case StoreUpdatingReason.StatusBoostExpired:
                    var eventStatusBoostExpired = GeneratedEvents.STORE_IS_UPDATING_STATUS_BOOST_EXPIRED();
                    SendEventToEventStream(eventStatusBoostExpired);
                    break;

                case StoreUpdatingReason.InitiateTransactionFailed:
                    var eventInitiateTransactionFailed = GeneratedEvents.STORE_IS_UPDATING_ON_INITIATE_TRANSACTION_FAILED();
                    SendEventToEventStream(eventInitiateTransactionFailed);
                    break;
                
                case StoreUpdatingReason.FreebieIsNotAvailableOrExpired:
                    var freebieIsNotAvailableOrExpired = GeneratedEvents.STORE_IS_UPDATING_ON_UNAVAILABLE_OR_EXPIRED_FREEBIE();
                    SendEventToEventStream(freebieIsNotAvailableOrExpired);
                    break;
                
                case StoreUpdatingReason.NeedShowVideoAdsTile:
                    var showVideoAdsTile = GeneratedEvents.STORE_IS_UPDATING_TO_SHOW_VIDEO_ADS_TILE();
                    SendEventToEventStream(showVideoAdsTile);
                    break;
                // A reason with no case throws here, so adding a value to StoreUpdatingReason
                // requires a new case.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(reason), reason, null);
            }
        }

        public void SendStoreBalanceIsUpdatingOnExpiredBoost()
        {
            var eventData = GeneratedEvents.STORE_BALANCE_IS_UPDATING_ON_EXPIRED_BOOST();
            SendEventToEventStream(eventData);
        }

        public void SendStoreBalanceIsUpdatingOnPaymentComplete(StoreTab storeTab)
        {
            var eventData = GeneratedEvents.STORE_BALANCE_IS_UPDATING_ON_PAYMENT_COMPLETE(storeTab.ToString());
            SendEventToEventStream(eventData);
        }

        /// <summary>
        /// The impression command starts before the switch. An unknown impression type therefore
        /// still logs the impression and only then throws ArgumentOutOfRangeException.
        /// </summary>
        public void SendStoreImpression(StoreTab storeTab, StoreImpressionType storeImpressionType, ReadOnlyDictionary<string, string> storeTabContext, StoreOpeningContext storeOpeningContext)
        {
            SendImpression(storeTab, storeTabContext, storeOpeningContext);

            switch (storeImpressionType)
            {
                case StoreImpressionType.StoreIsOpenedAndShown:
                    // The tab context is serialized into the event, while the opening context goes
                    // only to the impression command.
                    var storeOpenedImpressionEvent = GeneratedEvents.STORE_IS_OPENED_AND_TAB_IS_SHOWN_IMPRESSION(storeTabContext.ToJsonStringValue());
                    SendEventToEventStream(storeOpenedImpressionEvent);
                    break;

                case StoreImpressionType.StoreTabIsChangedAndShown:
                    var storeChangedImpressionEvent = GeneratedEvents.STORE_TAB_IS_CHANGED_AND_SHOWN_IMPRESSION(storeTabContext.ToJsonStringValue());
                    SendEventToEventStream(storeChangedImpressionEvent);
                    break;

                default:
                    throw new System.ArgumentOutOfRangeException(nameof(storeImpressionType), storeImpressionType, null);
            }
        }

        private void SendEventToEventStream(Event eventToSend)
        {
            // The returned task is not awaited, so a failed send does not reach the caller.
            _eventStream.SendAsync(eventToSend);
        }
        
        private void SendImpression(StoreTab storeTab, ReadOnlyDictionary<string, string> storeContext, StoreOpeningContext storeOpeningContext)
        {
            // CancellationToken.None keeps the command from being cancelled by anything in the
            // store. It is not awaited, and AvoidUnobserved only keeps its exceptions from going
            // unobserved.
            _storeLogImpressionCommand.ExecuteAsync(storeTab, storeContext, storeOpeningContext, CancellationToken.None)
                .AvoidUnobserved();
        }
    }
}
