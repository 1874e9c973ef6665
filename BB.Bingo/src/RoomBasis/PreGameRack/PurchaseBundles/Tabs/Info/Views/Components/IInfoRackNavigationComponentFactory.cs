/*
 * Declares building a navigation component for a given rack view and page count.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components {
    internal interface IInfoRackNavigationComponentFactory {
        IInfoRackNavigationComponent Create(IInfoRackView rackView, int pageCount);
    }
}
