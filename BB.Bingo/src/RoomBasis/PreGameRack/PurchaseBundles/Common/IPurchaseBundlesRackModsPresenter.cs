/*
 * Declares a presenter that receives a bundle rack view and the room's mod flags through two
 * separate calls.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common {
    using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;

    internal interface IPurchaseBundlesRackModsPresenter {
        void SetView(IPurchaseBundleRackView view);

        void SetRoomMods(PreGameRackModFlags roomMods);
    }
}
