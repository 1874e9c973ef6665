/*
 * Drives the tile and merge-panel states of one merge preview card. Tiles and their shadow tiles
 * sit in two dictionaries keyed by tile index. Daubing, showing an item and hiding an item switch
 * those tiles by named state. The "merge_states" holder plays upgrade animations and the final
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.PreviewCards.Views
{
    internal class MergePreviewCardView : PreviewCardView, IMergePreviewCardView
    {
        public IMergeCardPanelComponent CardPanelComponent { get; }

        /// <summary>
        /// Tile methods index these dictionaries directly, so an index with no matching node throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, ControlNode> _previewCardTiles;
        private readonly Dictionary<int, ControlNode> _shadowCardTiles;

        private readonly IControlComponentHolder _mergeStates;

        private int _currentTypeIndex;
        private bool _isFinal;

        public MergePreviewCardView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory,
            Func<ContainerNode, IMergeCardPanelComponent> panelComponentFactory
        )
            : base(rootNode, contentManager, previewCardCellViewComponentFactory)
        {
            _previewCardTiles = _rootNode.FindIndexed<ControlNode>("tile_");
            _shadowCardTiles = _rootNode.FindIndexed<ControlNode>("rt_tile_");
            
            _mergeStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("merge_states");

            CardPanelComponent = panelComponentFactory(rootNode.FindByIdAndVerify<ContainerNode>("merge_panel"));
        }

        public void SetupCells(IReadOnlyCollection<ICardCell> cells)
        {
            SetupPreviewCardCells(cells);

            // Free-space cells start daubed, which also turns their shadow tile off.
            cells.Where(c => c.PressInitiator == CellPressInitiator.FreeSpace)
                .ForEach(c =>
                {
                    DaubTile(c.Index);
                });
        }
        
        public void DaubTile(int tileIndex)
        {
            _previewCardTiles[tileIndex].ToState("daub");
            _shadowCardTiles[tileIndex].ToState("off");
        }

        public void ShowItem(int tileIndex, int itemId)
        {
            _previewCardTiles[tileIndex].ToState($"item_{itemId}");
        }
        
        public void HideItem(int tileIndex)
        {
            _previewCardTiles[tileIndex].ToState("empty_item");
        }
        
        public void ShowUpdateItem(int typeIndex)
        {
            // A request plays only when the view is attached, not final, and asks for a higher
            // type than the one playing. For example, while upgrade_2 plays, a request for 1 is
            // ignored and a request for 3 starts.
            if (!this.HasParent() || _isFinal || _currentTypeIndex >= typeIndex) return;
            _currentTypeIndex = typeIndex;

            Sequence
            seq = new Sequence(
                _mergeStates.ChangeStateAndWait($"upgrade_{typeIndex}"),
                new FuncAction(() =>
                {
                    // Resetting to 0 once the animation ends lets the next request of any positive
                    // type play.
                    _currentTypeIndex = 0;
                }, true)
            );
            seq.StartAction(_mergeStates.FramePulse);
        }
        
        public void ShowFinalUpdateItem()
        {
            // Nothing shown clears this flag, so once the final animation is shown, later upgrades
            // are ignored.
            _isFinal = true;
            _mergeStates.ToState("final_anim");
        }
        
        protected override void OnStopAllAnimations()
        {
            base.OnStopAllAnimations();
            // Returns the merge states to "default" after the base class stops its animations.
            _mergeStates.ToState("default");
        }
    }
}
