/*
 * Drives a hidden-items preview card through named scene states. The constructor collects
 * index-keyed tile, shadow tile and panel item nodes, the panel's state holder and a "modes"
 * holder inside each panel item. Each public method only switches node states by name. An index
 * missing from a dictionary throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views
{
    internal class HiddenItemsPreviewCardView : PreviewCardView, IHiddenItemsPreviewCardView
    {
        private readonly Dictionary<int, ControlNode> _previewCardTiles;
        private readonly Dictionary<int, ControlNode> _shadowCardTiles;
        private readonly Dictionary<int, ControlNode> _cardPanelItems;
        private readonly IControlComponentHolder _cardPanelStates;
        private readonly List<IControlComponentHolder> _panelItemsModeStates;

        public HiddenItemsPreviewCardView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory) : base(rootNode,
            contentManager, previewCardCellViewComponentFactory)
        {
            _previewCardTiles = _rootNode.FindIndexed<ControlNode>("tile_");
            _shadowCardTiles = _rootNode.FindIndexed<ControlNode>("rt_tile_");
            _cardPanelItems = _rootNode.FindIndexed<ControlNode>("item_panel_");
            _cardPanelStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("items_panel");
            // One "modes" holder per panel item, so SetPanelItemsMode switches all items together.
            _panelItemsModeStates = _cardPanelItems.Values.Select(s =>
                    s.FindByIdAndVerify<IControlComponentHolder>("modes"))
                .ToList();
        }

        /// <summary>
        /// An itemCount of 3 selects state "items_3".
        /// </summary>
        public void SetCardPanel(int itemCount)
            => _cardPanelStates.ToState($"items_{itemCount}");

        /// <summary>
        /// A modeIndex of 2 puts every panel item into "mode_2".
        /// </summary>
        public void SetPanelItemsMode(int modeIndex)
            => _panelItemsModeStates.ForEach(f => f.ToState($"mode_{modeIndex}"));

        public void ShowCardPanelItem(int index)
            => _cardPanelItems[index].ToState("show");

        /// <summary>
        /// Tile 5 goes to "daub" and shadow tile 5 to "off"; both dictionaries must contain the
        /// index.
        /// </summary>
        public void DaubTile(int tileIndex)
        {
            _previewCardTiles[tileIndex].ToState("daub");
            _shadowCardTiles[tileIndex].ToState("off");
        }
    }
}
