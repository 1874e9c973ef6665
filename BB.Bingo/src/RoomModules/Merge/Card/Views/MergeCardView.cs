/*
 * Builds the merge bingo card view from a scene node. The card's state holders, sizing nodes and
 * placeholders are looked up once at construction, the panel is created through a factory, and a
 * cell view and tile component are made for each of the 25 cells. Callers then attach render nodes
 * and collection-item views into the placeholders and drive card states for bingo and the pop
 * animation. Layout scale, visibility and enabled flags fan out to every cell view. Freeze and
 * bingo-button operations do nothing, and the bingo button is reported as unsupported.
 */
using System;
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
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ICollectionItemPreviewWidgetView = BB.Bingo.RoomBasis.BingoCards.Card.ICollectionItemPreviewWidgetView;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeCardView : UiControl, IMergeCardView
    {
        /// <summary>
        /// The number of cell buttons, looked up as "item_0" to "item_24". It also sizes both the
        /// cell view array and the tile array.
        /// </summary>
        private const int CellCount = 25;

        private readonly IControlComponentHolder _cardStates;
        private readonly ContainerNode _cardStatesNode;
        private readonly ContainerNode _dauberSizeNode;
        private readonly ContainerNode _smallCardSizeNode;
        /// <summary>
        /// Chosen once at construction from IsPaddingAvailable, so later changes to screen padding
        /// do not affect it.
        /// </summary>
        private readonly Size _mobileCardSize;

        private readonly ContainerNode _dauberPlaceholder;
        private readonly ContainerNode _underNumPlaceholder;
        private readonly ContainerNode _itemAchievedPlaceholder;

        private IFramePulse _framePulse;



        public MergeCardView(ContainerNode rootNode
            , IHierarchicContentManager contentManager
            , IScreenInfo screenInfo
            , Func<ContainerNode, IMergeCardPanelComponent> panelComponentFactory) : base(rootNode, contentManager)
        {
            // Assigned to the field directly because CellsViews is not set yet, and the
            // LayoutScale setter iterates it.
            _layoutScale = Vector2D.One;
            _cardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("card_states");
            _cardStatesNode = rootNode.FindByIdAndVerify<ContainerNode>("card_states");
            _dauberSizeNode = rootNode.FindByIdAndVerify<ContainerNode>("dauber_size");
            _smallCardSizeNode = rootNode.FindByIdAndVerify<ContainerNode>("small_card_size");
            _mobileCardSize = screenInfo.IsPaddingAvailable
                ? rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size_padded").BoundingRect.Size()
                : rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size").BoundingRect.Size();
            _dauberPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
            _underNumPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("feature_under_num_ph");
            _itemAchievedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");

            UnderDauberPlaceholder = rootNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_ph");
            BingoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            // Both bingo placeholders resolve to the same "bingo_ph" node.
            BadBingoCountdownPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            OverNumPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("feature_over_num_ph");
            CardBackgroundHolder = rootNode.FindByIdAndVerify<ContainerNode>("card_bg");
            CardPanelComponent = panelComponentFactory(rootNode.FindByIdAndVerify<ContainerNode>("merge_panel"));

            // Also fills Tiles as a side effect, so Tiles is set only once this call has run.
            CellsViews = CreateCellsViews(rootNode);
        }


        public IMergeCardPanelComponent CardPanelComponent { get; }
        
        public IReadOnlyList<ICardCellView> CellsViews { get; }

        /// <summary>
        /// Index-aligned with CellsViews: Tiles[i] is the component that CellsViews[i] drives on
        /// daub.
        /// </summary>
        public IReadOnlyList<IMergeCardTileComponent> Tiles { get; private set; }


        public bool IsBingoButtonSupported => false;

        public IBingoButtonView BingoButtonView => null;
        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; private set; }

        public RenderStatesNode UnderDauberPlaceholder { get; }

        public ContainerNode BingoPlaceholder { get; }
        public ContainerNode BadBingoCountdownPlaceholder { get; }

        public ContainerNode OverNumPlaceholder { get; }

        public ContainerNode CardBackgroundHolder { get; }

        public bool IsCardUnfreezing => false;

        /// <summary>
        /// Fetched from the content on first access and cached after that.
        /// </summary>
        public IFramePulse FramePulse => _framePulse ?? (_framePulse = Content.GetFramePulse());


        private Vector2D _layoutScale;


        public Vector2D LayoutScale
        {
            get => _layoutScale;
            set
            {
                _layoutScale = value;
                // Every cell view gets the same scale as the card.
                CellsViews.ForEach(v => v.LayoutScale = value);
            }
        }

        public bool Visible
        {
            get => Content.Visible;
            set
            {
                Content.Visible = value;
                // The card node switches at once, while each cell is only told to queue the
                // change.
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        public bool Enabled
        {
            // Write-only. The value is not stored on the card, only pushed to each cell.
            set => CellsViews.ForEach(v => v.Enabled = value);
        }


        /// <summary>
        /// Small mode measures "small_card_size", otherwise the "card_states" node. Both sizes are
        /// read from current bounding rectangles on every call.
        /// </summary>
        public Size GetCardSize(bool isSmallMode) =>
            isSmallMode
                ? _smallCardSizeNode.BoundingRect.Size()
                : _cardStatesNode.BoundingRect.Size();
        public Size GetMobileCardSize() => _mobileCardSize;

        /// <summary>
        /// The isNewCollectionItem flag does not affect the result. Only enabled picks between the
        /// "shadowcard" and "shadowcard_dis" states.
        /// </summary>
        public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem) =>
            enabled
                ? _cardStates.ChangeStateAndWait("shadowcard")
                : _cardStates.ChangeStateAndWait("shadowcard_dis");
        public void SetDaubRenderNode(GridCoverRenderNodeBase node)
        {
            _dauberPlaceholder.AddChild(node);
        }
        public void SetFeatureModsRenderNode(GridCoverRenderNodeBase node)
        {
            _underNumPlaceholder.AddChild(node);
        }

        /// <summary>
        /// Good and bad bingo both put the card into the "dis" state.
        /// </summary>
        public void SetGoodBingo()
        {
            _cardStates.ToState("dis");
        }

        public void SetBadBingo()
        {
            _cardStates.ToState("dis");
        }

        public void SetCardFreeze() { }

        public void RemoveCardFreeze() { }

        public void DeactivateBingoButton() { }

        public void SetBingoButton(IBingoButtonView button) { }

        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemAchievedView);
        }

        /// <summary>
        /// Nests the collection item inside the color correction node, hands ownership of that node
        /// to the card content, and then places it in the shadow card placeholder.
        /// </summary>
        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            Content.AddOwnership(colorNode);
            UnderDauberPlaceholder.AddChild(colorNode);
        }

        /// <summary>
        /// The widget is kept so that CollectionItemPreviewWidgetView reports the last one
        /// attached. It shares its placeholder with achieved-item views.
        /// </summary>
        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemPreviewWidgetView);
            CollectionItemPreviewWidgetView = collectionItemPreviewWidgetView;
        }


        private ICardCellView[] CreateCellsViews(AbstractNode rootNode)
        {
            var cellsView = new ICardCellView[CellCount];
            var tilesComponents = new IMergeCardTileComponent[CellCount];

            for (var i = 0; i < CellCount; i++)
            {
                // Each cell's button, tile and render tile are found by the same index, so cell 7
                // uses "item_7", "tile_7" and "rt_tile_7".
                var buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>($"item_{i}");

                tilesComponents[i] = new MergeCardTileComponent(rootNode, i);
                cellsView[i] = new MergeCardCellView(
                    buttonNode
                    , _dauberSizeNode.BoundingRect.Size()
                    , tilesComponents[i]);
            }

            Tiles = tilesComponents;
            return cellsView;
        }
    }
}
