/*
 * Builds one preview card from a scene node: it locates the background, dauber and shadow
 * placeholders and the card state holder, and wraps each "item_" node as a cell component through
 * the supplied factory. SetupPreviewCardCells fills in the numbers and adds a daub cover node. The
 * Show/Hide methods move the card state holder to the bingo, bad bingo, late bingo or shadow
 * animation states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal class PreviewCardView : UiControl, IPreviewCardView
    {
        private readonly ContainerNode _bgPlaceholder;
        private readonly ContainerNode _dauberPlaceholder;
        private readonly IControlComponentHolder _previewCardStates;

        public event Action ShadowCardWasSet = delegate { };

        public PreviewCardView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory)
            : base(rootNode, contentManager)
        {
            _bgPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("card_bg");
            _dauberPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
            _previewCardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("card_states");

            ShadowCardPlaceholder = rootNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_ph");

            // Keys come from the indexed node ids and must match ICardCell.Index, which the setup
            // loop and the controller use for lookups.
            PreviewCardCell = _rootNode
                .FindIndexed<AbstractNode>("item_")
                .ToDictionary(
                    kvp => kvp.Key,
                    kvp => previewCardCellViewComponentFactory(kvp.Value));

            // The size of the "dauber_size" node's bounding rect.
            DauberSize = ((ContainerNode)_rootNode.FindByIdAndVerify<ContainerNode>("dauber_size")).BoundingRect.Size();
        }

        public Size DauberSize { get; }

        public RenderStatesNode ShadowCardPlaceholder { get; }
        public Dictionary<int, IPreviewCardCellComponent> PreviewCardCell { get; }

        public void SetBackground(IContentView backgroundView) => _bgPlaceholder.AddChild(backgroundView);

        public void SetupPreviewCardCells(IReadOnlyCollection<ICardCell> cells)
        {
            // The cover node gets the cells and this view, including DauberSize.
            var dauberNode = new PreviewCardDaubCoverRenderNode(Content.Game, cells, this);

            _dauberPlaceholder.AddChild(dauberNode);

            foreach (var cell in cells)
            {
                var viewContainer = PreviewCardCell[cell.Index];

                viewContainer.SetText(cell.Number.ToString());

                // Cells already pressed as free space or daub-and-fill start in the empty text
                // style; the others keep their current style.
                if (cell.PressInitiator.HasValue && cell.PressInitiator.In(CellPressInitiator.FreeSpace, CellPressInitiator.DaubAndFill))
                {
                    viewContainer.ChangeTextStyle(CardCellTextStyle.Empty);
                }
            }
        }

        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorCorrectionNode)
        {
            colorCorrectionNode.AddChild(collectionItemView);

            // The node is registered with the view's content before it is attached.
            Content.AddOwnership(colorCorrectionNode);
            ShadowCardPlaceholder.AddChild(colorCorrectionNode);

            // When the view has no parent yet, the shadow card is added quietly, with no animation
            // or event.
            if (this.HasParent())
            {
                ShowShadowCardAnimation();
                ShadowCardWasSet();
            }
        }

        public void ShowGoodBingo() => _previewCardStates.ToState("bingo");

        public void ShowBadBingo() => _previewCardStates.ToState("bad_bingo");

        public void ShowLateBingo() => _previewCardStates.ToState("late_bingo");

        public void HideBadBingo() => _previewCardStates.ToState("bad_bingo_hide");

        public void ShowShadowCardAnimation() => _previewCardStates.ToState("shadowcard_anim");

        public void StopAllAnimations()
        {
            // Only these two transient states reset to "default"; the bingo results stay.
            if (_previewCardStates.InState(new[] { "bad_bingo_hide", "shadowcard_anim" }))
            {
                _previewCardStates.ToState("default");
            }

            OnStopAllAnimations();
        }

        /// <summary>
        /// Hook for subclasses to stop their own animations.
        /// </summary>
        protected virtual void OnStopAllAnimations()
        {
        }
    }
}
