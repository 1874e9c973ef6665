/*
 * Presenter contract that takes a purchase cards view through SetView and has a parameterless
 * Update call.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal interface IWaitRoundHeaderPresenter
    {
        void SetView(IPurchaseCardsView view);

        void Update();
    }
}
