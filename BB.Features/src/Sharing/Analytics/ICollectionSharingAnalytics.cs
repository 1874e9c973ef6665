/*
 * Reports the collection-sharing popup's impression and its continue, share and exit clicks.
 */
namespace BB.Features.Sharing.Analytics
{
    internal interface ICollectionSharingAnalytics
    {
        void ReportPopupImpression();
        void ReportPopupContinueClick();
        void ReportPopupShareClick();
        void ReportPopupExitClick();
    }
}
