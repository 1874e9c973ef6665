/*
 * Loot-table container for reward views, placed through its bounds layout node. Its amount is set
 * either plainly or as a promo with an old amount, and SetBigWin takes a card number.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardsLootTableRewardContainerView : IContentView
    {
        BoundsLayoutElementNode LayoutNode { get; }

        void SetRewardViews(IReadOnlyList<IGemsCardsMinigameRewardView> views);
        void SetRewardPromoAmount(long amount, long oldAmount);
        void SetRewardAmount(long amount);
        void SetBigWin(int cardNumber);
    }
}
