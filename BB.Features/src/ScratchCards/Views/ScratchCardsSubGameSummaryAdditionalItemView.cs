/*
 * Summary entry for a non-payout reward: it picks a gem, item or card-specific progressive look,
 * can show a plus sign, shows an amount text and can host an item view. Its LayoutItem is exposed
 * so the summary popup can move it into its own layout.
 */
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

using BB.Assets;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameSummaryAdditionalItemView : UiControl, IScratchCardsSubGameSummaryAdditionalItemView
    {
        private readonly IControlComponentHolder _statesNode;

        private readonly IControlComponentHolder _plusNode;
        private readonly ContainerNode _itemPlaceholder;
        private readonly AbstractTextRendererNode _itemsAmountNodes;

        public ScratchCardsSubGameSummaryAdditionalItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            LayoutItem = rootNode.FindById<AbstractLayoutGroupNode>("reward_cont");
            _statesNode = rootNode.FindById<IControlComponentHolder>("reward");

            _plusNode = rootNode.FindById<IControlComponentHolder>("plus");
            _itemsAmountNodes = rootNode.FindById<AbstractTextRendererNode>("tf_value");
            _itemPlaceholder = rootNode.FindById<ContainerNode>("item_ph");
        }

        public AbstractLayoutGroupNode LayoutItem { get; }

        public void SetType(
            ScratchCardsTileType type,
            int cardIndex
        )
        {
            // Types without a case leave the state unchanged; progressive uses the card index, so
            // card 1 gives progressive_1.
            switch (type)
            {
                case ScratchCardsTileType.Gem:
                    _statesNode.ToState("gem");
                    break;

                case ScratchCardsTileType.Item:
                    _statesNode.ToState("item");
                    break;

                case ScratchCardsTileType.Progressive:
                    _statesNode.ToState($"progressive_{cardIndex}");
                    break;
            }
        }

        public void ShowPlus()
        {
            _plusNode.ToState("show");
        }

        /// <summary>
        /// Gem and item amounts share the tf_value text node, so whichever setter runs last decides
        /// the shown text.
        /// </summary>
        public void SetGemsAmount(string amount)
        {
            _itemsAmountNodes.SetText(amount);
        }

        /// <summary>
        /// Nothing here removes an earlier item view before adding this one.
        /// </summary>
        public void SetUpItemsLootView(IContentView itemView)
        {
            _itemPlaceholder.AddWithScaling(itemView, StretchMode.ToFit);
        }

        public void SetItemAmount(string amount)
        {
            _itemsAmountNodes.SetText(amount);
        }
    }
}
