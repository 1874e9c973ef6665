/*
 * Presenter contract that receives a purchase cards view and the room's mod flags value, and must
 * be disposed when no longer needed.
 */
using System;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal interface IRoomModsPresenter : IDisposable
    {
        void SetView(IPurchaseCardsView view);

        void SetRoomMods(PreGameRackModFlags roomMods);
    }
}
