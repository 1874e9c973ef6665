/*
 * Expanded jackpot item that holds a reward view with a description, plus a promo reward view that
 * can be hidden.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal interface IJackpotExpandedItemView : IContentView, IDisposableOwner
    {
        void SetReward(IContentView rewardView, string description);
        void SetPromoReward(IContentView promoView);
        void HidePromoReward();
    }
}
