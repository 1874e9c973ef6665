/*
 * Expanded milestone item with a reward view and description, a type and opened state, and a promo
 * reward that can be hidden.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal interface IMilestoneExpandedItemView : IContentView, IDisposableOwner
    {
        void SetReward(IContentView rewardView, string description);
        void SetType(int type, bool isOpened);
        void SetPromoReward(IContentView promoView);
        void HidePromoReward();
    }
}
