/*
 * Internal analytics for the user's own album, extending the shared album reports with a start
 * click per page and with the recomplete flow: the button click, the info popup impression and
 * buttons, and the confirm popup impression and answers.
 */
using BB.Features.Albums.Common.Layout;

namespace BB.Features.Albums.Common.Analytics
{
    internal interface IUserAlbumAnalytics : IAlbumAnalytics
    {
        void ReportLetsStartClicked(AlbumPage page);

        void ReportRecompleteClicked();
        void ReportRecompleteInfoPopupImpression();
        void ReportRecompleteInfoPopupLetsDoClicked();
        void ReportRecompleteInfoPopupCloseClicked();
        void ReportRecompleteConfirmPopupImpression();
        void ReportRecompleteConfirmPopupYesClicked();
        void ReportRecompleteConfirmPopupNoClicked();
        
    }
}
