/*
 * Declares the analytics report of which result button was pressed on the collection pass winning
 * popup.
 */
using BB.Features.CollectionPass.WinningPopup.Popup;

namespace BB.Features.CollectionPass.Common.Communication.Analytics
{
    public interface ICollectionPassAnalytics
    {
        void ReportWinningPopupButtonClicked(CollectionPassWinningPopupResult popupResult);
    }
}
