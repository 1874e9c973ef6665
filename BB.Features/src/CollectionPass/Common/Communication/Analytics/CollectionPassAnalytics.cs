/*
 * Reports clicks on the winning popup's buttons as a custom collectionPass instrumentation event.
 */
using System.Collections.Generic;
using BB.Features.CollectionPass.ExpiredPopup;
using BB.Features.CollectionPass.InventoryWidget.Views;
using BB.Features.CollectionPass.WinningPopup.Popup;
using BB.Utils;
using BB.Features.Analytics.GameInstrumentation;

namespace BB.Features.CollectionPass.Common.Communication.Analytics
{
    public class CollectionPassAnalytics : ICollectionPassAnalytics
    {
        private readonly IGameInstrumentationFacade _instrumentationFacade;

        public CollectionPassAnalytics(IGameInstrumentationFacade instrumentationFacade)
        {
            _instrumentationFacade = instrumentationFacade;
        }

        public void ReportWinningPopupButtonClicked(CollectionPassWinningPopupResult popupResult)
        {
            // Only UseNow and UseLater send an event; any other result value is ignored without a
            // report.
            switch (popupResult)
            {
                case CollectionPassWinningPopupResult.UseNow:
                    ReportEvent("collection_pass_use_now");
                    break;
                case CollectionPassWinningPopupResult.UseLater:
                    ReportEvent("collection_pass_use_later");
                    break;
            }
        }

        private void ReportEvent(string action)
        {
            // Each event carries a single field, action, holding a name such as
            // collection_pass_use_now.
            var fields = new Dictionary<string, object> {{"action", action}};
            _instrumentationFacade.SendCustomEvent("collectionPass", fields);
        }
    }
}
