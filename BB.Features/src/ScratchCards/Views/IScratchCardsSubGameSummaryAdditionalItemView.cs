/*
 * An additional summary item with a layout group node, a tile type with card index, a plus sign, a
 * gem amount, an item loot view and an item amount.
 */
using BB.Assets;
using BB.Features.ScratchCards.Models;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameSummaryAdditionalItemView : IContentView
    {
        AbstractLayoutGroupNode LayoutItem { get; }
        void SetType(ScratchCardsTileType type, int cardIndex);
        void ShowPlus();
        void SetGemsAmount(string amount);
        void SetUpItemsLootView(IContentView itemView);
        void SetItemAmount(string amount);
    }
}
