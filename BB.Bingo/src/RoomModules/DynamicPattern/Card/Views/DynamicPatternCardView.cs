/*
 * Builds the scene-graph view of a 25-cell dynamic-pattern card. The constructor looks up every
 * named placeholder, size node and state holder once. It then creates 25 tile components and wraps
 * each in a cell view, so later calls only switch states or attach child nodes. Per-tile calls are
 * forwarded by index to the tile dictionary. Card-wide calls switch states on the card, zone and
 * extra-zone holders. Other components plug in through the Set* methods, which attach their nodes
 * to fixed placeholders. These include the progress bar, characters, dauber and feature render
 * nodes, and collection item views.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Extensions;
using BB.Device;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using CardNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal class DynamicPatternCardView
        : UiControl, IDynamicPatternCardView
    {
        /// <summary>
        /// Sets the size of both the tile dictionary and the cell-view array. Valid tile and cell
        /// indices are 0 to 24.
        /// </summary>
        private const int CellCount = 25;

        private readonly Size _mobileCardSize;
        private readonly ControlNode _dauberSizeNode;
        private readonly ControlNode _smallCardSizeNode;
        private readonly ControlNode _cardStatesNode;

        private readonly ContainerNode _dauberPlaceholder;
        private readonly ContainerNode _underNumPlaceholder;
        private readonly ContainerNode _itemAchievedPlaceholder;

        private readonly IControlComponentHolder _cardZonesHolder;
        private readonly IControlComponentHolder _extraZoneTopModesHolder;
        private readonly IControlComponentHolder _extraZoneBottomModesHolder;
        private readonly IReadOnlyDictionary<int, IDynamicPatternTileComponent> _tiles;
        
        private readonly ContainerNode _characterLayer;
        private readonly IReadOnlyDictionary<int, ContainerNode> _characterLayerPositions;
        private readonly ContainerNode _extraZoneBottomNode;

        private IFramePulse _framePulse;
        public DynamicPatternCardView(CardNode rootNode, IHierarchicContentManager contentManager, IScreenInfo screenInfo)
            : base(rootNode, contentManager)
        {
            // Starts at unit scale until a caller assigns LayoutScale.
            _layoutScale = Vector2D.One;

            _dauberSizeNode = rootNode.FindById<ControlNode>("dauber_size");
            _smallCardSizeNode = rootNode.FindById<ControlNode>("small_card_size");
            _cardStatesNode = rootNode.FindById<ControlNode>("card_states");

            _dauberPlaceholder = rootNode.FindById<ContainerNode>("dauber_ph");
            _underNumPlaceholder = rootNode.FindById<ContainerNode>("feature_under_num_ph");
            _itemAchievedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");

            UnderDauberPlaceholder = rootNode.FindById<RenderStatesNode>("shadow_card_ph");
            BingoPlaceholder = rootNode.FindById<ContainerNode>("bingo_ph");
            // Looked up with the verifying variant under the same id as BingoPlaceholder, so both
            // properties refer to the node "bingo_ph".
            BadBingoCountdownPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
            OverNumPlaceholder = rootNode.FindById<ContainerNode>("feature_over_num_ph");
            CardBackgroundHolder = rootNode.FindById<ContainerNode>("card_bg");

            _cardZonesHolder = rootNode.FindById<IControlComponentHolder>("cards_zones");
            
            ContainerNode extraZoneTopNode = rootNode.FindById<ContainerNode>("extra_zone_top");
            _extraZoneTopModesHolder = extraZoneTopNode.FindById<IControlComponentHolder>("modes");
            _extraZoneBottomNode = rootNode.FindById<ContainerNode>("extra_zone_bottom");
            _extraZoneBottomModesHolder = _extraZoneBottomNode.FindById<IControlComponentHolder>("modes");

            CardZone = rootNode.FindById<ControlNode>("fly_items_holder");

            // Picks the padded or plain mobile size once, at construction. Later changes to screen
            // padding do not affect GetMobileCardSize.
            _mobileCardSize = screenInfo.IsPaddingAvailable ? 
                 rootNode.FindById<ContainerNode>("mobile_card_size_padded").BoundingRect.Size() :
                 rootNode.FindById<ContainerNode>("mobile_card_size").BoundingRect.Size();


            // Must come before CreateCellsViews, because every cell view is given its matching
            // tile from _tiles.
            _tiles = CreateTiles(rootNode);
            
            _characterLayer = rootNode.FindById<ContainerNode>("character_layer");
            // Keys come from the text after the first underscore in each id, so "position_3"
            // becomes key 3. A non-numeric suffix makes int.Parse throw, and two equal keys make
            // ToDictionary throw.
            _characterLayerPositions = _characterLayer.FindByIndexFormat<ContainerNode>("position_{0}")
                .ToDictionary(
                 p => int.Parse(p.Id.Substring(p.Id.IndexOf('_') + 1)),
                 p => p);

            CellsViews = CreateCellsViews(rootNode);
        }

        private Vector2D _layoutScale;

        public IReadOnlyList<ICardCellView> CellsViews { get; }

        public bool IsBingoButtonSupported => false;
        public IBingoButtonView BingoButtonView => null;

        public RenderStatesNode UnderDauberPlaceholder { get; }
        public ContainerNode BingoPlaceholder { get; }
        public ContainerNode BadBingoCountdownPlaceholder { get; }
        public ContainerNode OverNumPlaceholder { get; }
        public ContainerNode CardBackgroundHolder { get; }

        /// <summary>
        /// Fetched from the content on first access and cached for later reads.
        /// </summary>
        public IFramePulse FramePulse => _framePulse ?? (_framePulse = this.Content.GetFramePulse());

        public ControlNode CardZone { get; }

        public IDynamicPatternCardProgressBarView CardProgressBarView { get; private set; }

        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; private set; }

        /// <summary>
        /// Setting the scale pushes the same value into every cell view, so the cells keep the
        /// card's scale.
        /// </summary>
        public Vector2D LayoutScale
        {
            get => _layoutScale;
            set
            {
                _layoutScale = value;
                CellsViews.ForEach(v => v.LayoutScale = value);
            }
        }


        public bool Enabled
        {
            // Write-only, and the value is forwarded to every cell view. The card itself keeps no
            // enabled flag.
            set => CellsViews.ForEach(v => v.Enabled = value);
        }


        public bool Visible
        {
            get => Content.Visible;
            set
            {
                Content.Visible = value;
                // reset states for parent containerNode
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        public bool IsCardUnfreezing => false;


        /// <summary>
        /// Normal mode measures the "card_states" node. Small mode measures the separate
        /// "small_card_size" node.
        /// </summary>
        public Size GetCardSize(bool isSmallMode)
        {
            if (isSmallMode == false)
            {
                return _cardStatesNode.BoundingRect.Size();
            }

            return _smallCardSizeNode.BoundingRect.Size();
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

        /// <summary>
        /// Switches the card states node to "dis".
        /// </summary>
        public void SetGoodBingo() => _cardStatesNode.ToState("dis");

        /// <summary>
        /// Switches the card states node to "dis".
        /// </summary>
        public void SetBadBingo() => _cardStatesNode.ToState("dis");

        public void SetCardFreeze()
        {
            // N/A
        }

        public void RemoveCardFreeze()
        {
            // N/A
        }

        public void DeactivateBingoButton()
        {
            // N/A
        }

        public void SetBingoButton(IBingoButtonView button)
        {
            // N/A
        }
        
        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemAchievedView);
        }
        
        /// <summary>
        /// Returns an interval action rather than switching state at once, so the caller can put it
        /// into a sequence. The disabled path plays "shadowcard_dis" and the enabled path plays
        /// "shadowcard". The isNewCollectionItem argument does not change the result.
        /// </summary>
        public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem)
        {
            if (!enabled)
            {
                return _cardStatesNode.ChangeStateAndWait("shadowcard_dis");
            }

            return _cardStatesNode.ChangeStateAndWait("shadowcard");
        }

        /// <summary>
        /// Nests the item view inside the color correction node and registers that node with the
        /// content. It then places the pair under the shadow-card placeholder, beneath the daubs.
        /// </summary>
        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            Content.AddOwnership(colorNode);
            UnderDauberPlaceholder.AddChild(colorNode);
        }
        
        /// <summary>
        /// Shares the achieved-item placeholder with SetCollectionItemAchieved and keeps a
        /// reference for the interface property.
        /// </summary>
        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
            this._itemAchievedPlaceholder.AddChild(collectionItemPreviewWidgetView);
            this.CollectionItemPreviewWidgetView = collectionItemPreviewWidgetView;
        }

        public void SetCardType(string type)
        {
            // A type of "wide" would select the state "layout_wide" on the card zones holder.
            _cardZonesHolder.ToState($"layout_{type}");
        }


        /// <summary>
        /// Tile indices look up the dictionary directly. An index outside 0 to 24 throws
        /// KeyNotFoundException.
        /// </summary>
        public void SetEmptyTileState(int tileIndex)
        {
            _tiles[tileIndex].SetEmptyTileState();
        }

        public void SetTileItemState(int tileIndex)
        {
            _tiles[tileIndex].SetRewardItemTileState();
        }

        public void SetBlockerType(int tileIndex, string type)
        {
            _tiles[tileIndex].SetBlockerType(type);
        }
        
        public void SetRewardMode(int tileIndex, string mode, bool isBoostActive)
        {
            _tiles[tileIndex].SetRewardMode(mode, isBoostActive);
        }

        public void SetEmptyRewardState(int tileIndex)
        {
            _tiles[tileIndex].SetEmptyRewardState();
        }

        /// <summary>
        /// Switches the top and bottom extra zones to the same mode, so the two stay in step.
        /// </summary>
        public void SetExtraZoneMode(int modeIndex)
        {
            _extraZoneTopModesHolder.ToState($"mode_{modeIndex}");
            _extraZoneBottomModesHolder.ToState($"mode_{modeIndex}");
        }

        public void SetShowTrainState(int tileIndex)
        {
            _tiles[tileIndex].SetShowTrainState();
        }

        public void AddCharacter(IDynamicPatternCharacterView character)
        {
            _characterLayer.AddChild(character.Character);
        }

        public void RemoveCharacter(AbstractNode character)
        {
            _characterLayer.RemoveChild(character);
        }

        /// <summary>
        /// Returns the marker's local position, not its world position, for use on a child of the
        /// character layer.
        /// </summary>
        public Vector2D GetCharacterLayerPosition(int index)
        {
            return _characterLayerPositions[index].TransformModel.Position;
        }

        /// <summary>
        /// Mounts the bar under the bottom extra zone and exposes it through CardProgressBarView.
        /// </summary>
        public void SetProgressBarView(IDynamicPatternCardProgressBarView view)
        {
            _extraZoneBottomNode.AddChild(view);
            CardProgressBarView = view;
        }

        /// <summary>
        /// Tile i binds the scene nodes "tile_i" and "rt_tile_i", so the card asset must contain
        /// all 25 of each.
        /// </summary>
        private static IReadOnlyDictionary<int, IDynamicPatternTileComponent> CreateTiles(AbstractNode rootNode)
        {
            var tiles = new Dictionary<int, IDynamicPatternTileComponent>(CellCount);

            for (var i = 0; i < CellCount; i++)
            {
                tiles.Add(i, new DynamicPatternTileComponent(rootNode, i));
            }

            return tiles;
        }

        /// <summary>
        /// Cell ids start at zero ("item_0" to "item_24") and are looked up on the card root. Each
        /// cell gets its button node, the button's text states, a matching "vfx_i" holder, the
        /// shared dauber size and tile i.
        /// </summary>
        private ICardCellView[] CreateCellsViews(AbstractNode rootNode)
        {
            var cells = new ICardCellView[CellCount];

            for (var i = 0; i < CellCount; i++)
            {
                var itemButtonNode = rootNode.FindById<ButtonNode>($"item_{i}");
                var textStates = itemButtonNode.FindById<IControlComponentHolder>("text_states");
                var vfxStates = rootNode.FindById<IControlComponentHolder>($"vfx_{i}");

                cells[i] = new DynamicPatternCardCellView(itemButtonNode, textStates, vfxStates, _dauberSizeNode.BoundingRect.Size(), _tiles[i]);
            }

            return cells;
        }
    }
}
