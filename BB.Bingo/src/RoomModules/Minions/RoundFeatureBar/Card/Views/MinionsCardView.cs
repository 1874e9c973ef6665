/*
 * Binds the Minions card layout to the card contract by looking up named nodes in the loaded root.
 * These include placeholders for daubs, feature mods, collection items and bingo content, size
 * reference nodes, and 25 cells built from item_0 through item_24. Scale, visibility and enabled
 * changes are pushed down to every cell. The bingo button and card freeze are not supported, so
 * those members do nothing, and good and bad bingo both switch the card to the same "dis" state.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Device;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.Components.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Drawing;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card.Views
{
    internal class MinionsCardView : UiControl, ICardView
    {
        /// <summary>
        /// Number of cell buttons looked up, named item_0 through item_24.
        /// </summary>
        private const int CellCount = 25;
        /// <summary>
        /// This field and _cardStatesNode resolve the same "card_states" node: this one drives
        /// state changes, while the other supplies the full card's bounds.
        /// </summary>
        private readonly IControlComponentHolder _cardStates;
        /// <summary>
        /// Chosen once at construction from either the padded or the unpadded mobile reference
        /// node, depending on whether the screen allows padding.
        /// </summary>
        private readonly Size _mobileCardSize;
        private readonly ContainerNode _dauberSizeNode;
        private readonly ContainerNode _smallCardSizeNode;
        private readonly ContainerNode _cardStatesNode;
        private readonly ContainerNode _dauberPlaceholder;
        private readonly ContainerNode _underNumPlaceholder;
        private readonly ContainerNode _itemAchievedPlaceholder;

        private IFramePulse _framePulse;
        private Vector2D _layoutScale = Vector2D.One;

        public IReadOnlyList<ICardCellView> CellsViews { get; }
        public bool IsBingoButtonSupported => false;
        public IBingoButtonView BingoButtonView => null;
        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; private set; }
        
        public RenderStatesNode UnderDauberPlaceholder { get; }
        public ContainerNode BingoPlaceholder { get; }
        public ContainerNode BadBingoCountdownPlaceholder { get; }
        public ContainerNode OverNumPlaceholder { get; }
        public ContainerNode CardBackgroundHolder { get; }
        /// <summary>
        /// Resolved from Content on first read and cached after that.
        /// </summary>
        public IFramePulse FramePulse => _framePulse ?? (_framePulse = NodeUtils.GetFramePulse(Content));

        public Vector2D LayoutScale
        {
            get => _layoutScale;
            set
            {
                _layoutScale = value;
                // Every cell gets the same scale as the card.
                CellsViews.ForEach(v => { v.LayoutScale = value; });
            }
        }

        public bool Visible
        {
            get => Content.Visible;
            set
            {
                Content.Visible = value;
                // The card node changes at once, while each cell only queues its visibility
                // change.
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        public bool Enabled
        {
            // Write-only; it sets Enabled on every cell.
            set => CellsViews.ForEach(v => v.Enabled = value);
        }

        public bool IsCardUnfreezing => false;

        public Size GetCardSize(bool isSmallMode)
        {
            // Both sizes come from the bounds of reference nodes in the layout, not from the
            // visible content.
            return isSmallMode ? _smallCardSizeNode.BoundingRect.Size() : _cardStatesNode.BoundingRect.Size();
        }

        public Size GetMobileCardSize()
        {
            return _mobileCardSize;
        }

        public void SetDaubRenderNode(GridCoverRenderNodeBase node)
        {
            _dauberPlaceholder.AddChild(node);
        }

        public void SetFeatureModsRenderNode(GridCoverRenderNodeBase node)
        {
            _underNumPlaceholder.AddChild(node);
        }
        public void SetGoodBingo()
        {
            // Good and bad bingo show the same "dis" state on this card.
            _cardStates.ToState("dis");
        }

        public void SetBadBingo()
        {
            _cardStates.ToState("dis");
        }

        public void DeactivateBingoButton()
        {
        }

        public void SetBingoButton(IBingoButtonView button)
        {
        }

        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemAchievedView);
        }

        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            // Content takes ownership of the color node, which now holds the collection item, and
            // the node is then placed under the shadow card placeholder.
            Content.AddOwnership(colorNode);
            UnderDauberPlaceholder.AddChild(colorNode);
        }

        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemPreviewWidgetView);
            CollectionItemPreviewWidgetView = collectionItemPreviewWidgetView;
        }

        public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem)
        {
            // Returns an interval action that changes the card state and waits for it; enabled
            // alone picks between the two state names.
            if (!enabled) return _cardStates.ChangeStateAndWait("shadowcard_dis");
            
            return _cardStates.ChangeStateAndWait("shadowcard");
        }

        public MinionsCardView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IScreenInfo screenInfo)
            : base(rootNode, contentManager)
        {
            _cardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_states");
            _dauberSizeNode = rootNode.FindByIdAndVerify<ContainerNode>("dauber_size");
            _smallCardSizeNode = rootNode.FindByIdAndVerify<ContainerNode>("small_card_size");
            _cardStatesNode = rootNode.FindByIdAndVerify<ContainerNode>("card_states");
            _dauberPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
            _underNumPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("feature_under_num_ph");
            _itemAchievedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");
            _mobileCardSize = screenInfo.IsPaddingAvailable
                ? rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size_padded").BoundingRect.Size()
                : rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size").BoundingRect.Size();

            UnderDauberPlaceholder = rootNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_ph");
            BingoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            // This is the same "bingo_ph" node as BingoPlaceholder, so bingo content and bad-bingo
            // countdown content share one container.
            BadBingoCountdownPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            OverNumPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("feature_over_num_ph");
            CardBackgroundHolder = rootNode.FindByIdAndVerify<ContainerNode>("card_bg");
            // Built last because each cell reads the dauber size node assigned above.
            CellsViews = CreateCellsViews(rootNode);
        }

        private ICardCellView[] CreateCellsViews(AbstractNode rootNode)
        {
            var cellViews = new ICardCellView[CellCount];
            for (int i = 0; i < CellCount; i++)
            {
                // Each button item_i is expected to have a text_states child, and all cells share
                // the dauber size measured from dauber_size.
                var buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>($"item_{i}");
                var textStatesController = buttonNode.FindByIdAndVerify<IControlComponentHolder>("text_states");
                cellViews[i] = new MinionsCardCellView(buttonNode, textStatesController, _dauberSizeNode.BoundingRect.Size());
            }

            return cellViews;
        }

        /// <summary>
        /// Freeze does nothing on this card, matching IsCardUnfreezing, which always returns false.
        /// </summary>
        public void SetCardFreeze()
        {
        }

        public void RemoveCardFreeze()
        {
        }
    }
}
