/*
 * Plain data holder for the store tiles controller: the tab model, the popup view, and
 * instrumentation data recording the impression type and the store opening context. All fields are
 * public and mutable.
 */
using BB.Features.Store.Analytics;
using BB.Features.Store.Impression;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup
{
    internal class StoreTilesControllerParameters
    {
        public StoreTabModel StoreTabModel;
        public IStorePopupView StorePopupView;
        public InstrumentationDataForStoreOpening InstrumentationData;

        public class InstrumentationDataForStoreOpening
        {
            public StoreImpressionType StoreImpressionType;
            public StoreOpeningContext StoreOpeningContext;
        }
    }
}
