/*
 * A loot-table container that hands out its layout node and takes reward views, a plain or promo
 * reward content with amount strings, and a big-win game number; promo content carries both an
 * amount and an old amount.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsLootTableRewardContainerView : IContentView
    {
        BoundsLayoutElementNode ExtractLayoutNode();
        void SetRewardViews(IReadOnlyList<IScratchCardsSubGameRewardView> views);
        void SetRewardPromoContent(IContentView item, string amount, string oldAmount);
        void SetRewardContent(IContentView item, string amount);
        void SetBigWin(int gameNumber);
    }
}
