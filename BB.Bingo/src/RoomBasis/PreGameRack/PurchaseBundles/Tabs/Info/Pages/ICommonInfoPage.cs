/*
 * Declares an info page with setters for the big win type and its icon paths (by index, single or
 * paired), and two calls that show card or puzzle collection information.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    internal interface ICommonInfoPage : IPurchaseBundlesInfoPage {
        void SetBigWinTypeDescription(int typeId);

        void SetBigWinIconPath(int index, string path);

        void SetSingleBigWinIconPath(string path);

        void SetDoubleBigWinIconsPaths(string firstPath, string secondPath);

        void ShowCollectionCardsInformation();

        void ShowCollectionPuzzleInformation();
    }
}
