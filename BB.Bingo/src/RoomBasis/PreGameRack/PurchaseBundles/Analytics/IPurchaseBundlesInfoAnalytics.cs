/*
 * Declares reports for a tab button click, identified by id, and for an info click.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Analytics {
    public interface IPurchaseBundlesInfoAnalytics {
        void ReportClickTabButton(int buttonId);

        void ReportClickBcsInfo();
    }
}
