/*
 * Extension that reaches the purchase bundles rack view through the layout's base view, so callers
 * do not have to fetch the base view themselves.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal static class BingoRoomLayoutExtensions
    {
        public static IPurchaseBundleRackView GetPurchaseBundlesView(this IBingoRoomLayoutView layout) => layout.GetView<IPurchaseBundlesBaseView>().PurchaseBundlesView;
    }
}
