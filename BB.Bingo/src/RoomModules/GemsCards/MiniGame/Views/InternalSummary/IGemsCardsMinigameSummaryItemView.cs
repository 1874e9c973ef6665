/*
 * One row of the mini-game summary, laid out through its layout item. Its state is set by entity
 * count, and it shows a reward amount, reward views and a big-win mark for the selected card.
 */
using BB.Assets;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary
{
    public interface IGemsCardsMinigameSummaryItemView : IContentView
    {
        BoundsLayoutElementNode LayoutItem { get; }

        void SetState(int entitiesCount);
        void SetRewardsAmount(long amount);
        void SetRewards(IGemsCardsMinigameRewardView[] rewardViews);
        void SetBigWin(int selectedCardNumber);
    }
}
