/*
 * Builds the hidden items card view from a scene tree by looking up nodes by id, creating one tile
 * per cell and then one cell view per item button, each paired with the tile of the same index.
 * The view exposes placeholders where callers attach daub, feature, shadow card and collection
 * item nodes. Layout scale, visibility and enabled state set on the card are pushed to every cell
 * view. Bingo button and freeze members do nothing, and good and bad bingo both switch the card to
 * one state.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
	using System.Collections.Generic;
	using Assets;
	using BB.Bingo.RoomBasis.BingoCards.Card;
	using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
	using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
	using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
	using BB.Device;
	using BB.Features.Inventory.CollectionItems.Views;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using BB.Utils;
	using Monosyne;
	using Monosyne.Actions.Interval;
	using Monosyne.Content;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3.Widgets;
	using Monosyne.Scene.V3;


	/// <summary>
	/// Card view for hidden items: a fixed 5x5 grid with no bingo button and no freeze visuals.
	/// </summary>
	internal class HiddenItemsCardView : UiControl, IHiddenItemsCardView
	{
		/// <summary>
		/// Both tiles and cell views are built for exactly this many cells, so the scene must
		/// define tile_0..tile_24 and item_0..item_24.
		/// </summary>
		private const int											CellCount = 25;
		/// <summary>
		/// The same "card_states" node is held twice: here as a state holder for switching card
		/// states, and below as a container whose bounding rect gives the full card size.
		/// </summary>
		private readonly IControlComponentHolder					_cardStates;
		private readonly Size										_mobileCardSize;
		private readonly ContainerNode								_dauberSizeNode;
		private readonly ContainerNode								_smallCardSizeNode;
		private readonly ContainerNode								_cardStatesNode;
		private readonly ContainerNode								_dauberPlaceholder;
		private readonly ContainerNode								_underNumPlaceholder;
		private readonly ContainerNode								_itemAchievedPlaceholder;
		/// <summary>
		/// Keyed 0 to 24, so key i is the tile for the button "item_i" in CreateCellsViews.
		/// </summary>
		private readonly IReadOnlyDictionary<int, IHiddenItemsCardTileComponent> _tiles;

		/// <summary>
		/// Null until FramePulse is first read.
		/// </summary>
		private IFramePulse											_framePulse;
		/// <summary>
		/// Starts at One, so cell views keep their own scale until the setter first runs.
		/// </summary>
		private Vector2D											_layoutScale = Vector2D.One;


		public HiddenItemsCardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IScreenInfo screenInfo) : base(rootNode, contentManager)
		{
			_cardStates															= rootNode.FindByIdAndVerify<IControlComponentHolder>("card_states");
			_dauberSizeNode														= rootNode.FindByIdAndVerify<ContainerNode>("dauber_size");
			_smallCardSizeNode													= rootNode.FindByIdAndVerify<ContainerNode>("small_card_size");
			_cardStatesNode														= rootNode.FindByIdAndVerify<ContainerNode>("card_states");
			_dauberPlaceholder													= rootNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
			_underNumPlaceholder												= rootNode.FindByIdAndVerify<ContainerNode>("feature_under_num_ph");
			_itemAchievedPlaceholder											= rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");
			// Picks the padded mobile size when the screen reports padding is available; it is
			// read once at construction.
			_mobileCardSize														= screenInfo.IsPaddingAvailable ? rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size_padded").BoundingRect.Size() : rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size").BoundingRect.Size();
			// Tiles must exist before CreateCellsViews, which reads them by index.
			_tiles																= CreateTiles(rootNode);

			// These properties are set after the tiles so that CellsViews, assigned last, can read
			// _tiles.
			CardPanelComponent													= new HiddenItemsCardPanelComponent(rootNode.FindByIdAndVerify<AbstractNode>("items_panel_mode"));
			UnderDauberPlaceholder												= rootNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_ph");
			BingoPlaceholder													= rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
			// The bad-bingo countdown shares the bingo placeholder node.
			BadBingoCountdownPlaceholder										= rootNode.FindByIdAndVerify<ContainerNode>("bingo_ph");
			OverNumPlaceholder													= rootNode.FindByIdAndVerify<ContainerNode>("feature_over_num_ph");
			CardBackgroundHolder												= rootNode.FindByIdAndVerify<ContainerNode>("card_bg");
			CellsViews															= CreateCellsViews(rootNode);
		}


		public IHiddenItemsCardPanelComponent CardPanelComponent
		{
			get;
		}

		public IReadOnlyList<ICardCellView> CellsViews
		{
			get;
		}

		/// <summary>
		/// The card never offers a bingo button, so BingoButtonView is null and SetBingoButton and
		/// DeactivateBingoButton ignore their calls.
		/// </summary>
		public bool IsBingoButtonSupported => false;

		public IBingoButtonView BingoButtonView => null;

		public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView
		{
			get;
			private set;
		}

		public RenderStatesNode UnderDauberPlaceholder
		{
			get;
		}

		public ContainerNode BingoPlaceholder
		{
			get;
		}

		public ContainerNode BadBingoCountdownPlaceholder
		{
			get;
		}

		public ContainerNode OverNumPlaceholder
		{
			get;
		}

		public ContainerNode CardBackgroundHolder
		{
			get;
		}

		/// <summary>
		/// The frame pulse is fetched lazily on first use and then cached.
		/// </summary>
		public IFramePulse FramePulse => _framePulse ?? (_framePulse = Content.GetFramePulse());

		public Vector2D LayoutScale
		{
			get => _layoutScale;

			set
			{
				_layoutScale													= value;

				// Every cell view gets the same scale as the card; cells are not scaled relative
				// to one another.
				CellsViews.ForEach(v => v.LayoutScale							= value);
			}
		}

		public bool Visible
		{
			get => Content.Visible;

			set
			{
				Content.Visible													= value;

				// Cells get visibility queued instead of set directly, unlike the card content,
				// which changes immediately.
				CellsViews.ForEach(v => v.QueueVisibility(value));
			}
		}

		public bool Enabled
		{
			// Write-only: the value is only forwarded to each cell view and not stored, so the
			// card cannot report it back.
			set => CellsViews.ForEach(v => v.Enabled = value);
		}

		/// <summary>
		/// Always false, consistent with SetCardFreeze and RemoveCardFreeze doing nothing.
		/// </summary>
		public bool IsCardUnfreezing => false;



		/// <summary>
		/// The normal size comes from the "card_states" bounds and the small size from
		/// "small_card_size", so the two modes can differ only by how those two nodes are laid out
		/// in the scene.
		/// </summary>
		public Size GetCardSize(bool isSmallMode)
		{
			if (!isSmallMode)
			{
				return _cardStatesNode.BoundingRect.Size();
			}
			
			return _smallCardSizeNode.BoundingRect.Size();
		}


		/// <summary>
		/// Returns the size chosen once in the constructor, padded or not, even if the screen's
		/// padding changes later.
		/// </summary>
		public Size GetMobileCardSize()
		{
			return _mobileCardSize;
		}


		/// <summary>
		/// Each call adds another child to the placeholder; earlier nodes are not removed.
		/// </summary>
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
			// Good and bad bingo both use the same disabled card state.
			_cardStates.ToState("dis");
		}


		public void SetBadBingo()
		{
			_cardStates.ToState("dis");
		}


		public void SetCardFreeze()
		{
		}


		public void RemoveCardFreeze()
		{
		}


		public void DeactivateBingoButton()
		{
		}


		public void SetBingoButton(IBingoButtonView button)
		{
		}


		public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
		{
			// Achieved views and the preview widget share this placeholder, so both can be
			// attached at once.
			_itemAchievedPlaceholder.AddChild(collectionItemAchievedView);
		}


		/// <summary>
		/// isNewCollectionItem has no effect; only enabled picks the state, "shadowcard" when true
		/// and "shadowcard_dis" when false.
		/// </summary>
		public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem)
		{
			if (!enabled)
			{
				return _cardStates.ChangeStateAndWait("shadowcard_dis");
			}

			return _cardStates.ChangeStateAndWait("shadowcard");
		}


		public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
		{
			// The item view is nested inside the colour node first, so the colour correction
			// applies to it once the colour node goes under the dauber placeholder.
			colorNode.AddChild(collectionItemView);
			// The card takes ownership of the colour node, tying its lifetime to the card content.
			Content.AddOwnership(colorNode);
			UnderDauberPlaceholder.AddChild(colorNode);
		}


		public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
		{
			_itemAchievedPlaceholder.AddChild(collectionItemPreviewWidgetView);
			// Kept in the property so callers can reach the widget after it has been attached.
			CollectionItemPreviewWidgetView										= collectionItemPreviewWidgetView;
		}


		private static IReadOnlyDictionary<int, IHiddenItemsCardTileComponent> CreateTiles(AbstractNode rootNode)
		{
			// The dictionary is sized to CellCount up front; each tile component gets the root
			// node and its index.
			var tiles															= new Dictionary<int, IHiddenItemsCardTileComponent>(CellCount);

			for (var index = 0; index < CellCount; index++)
			{
				tiles.Add(index, new HiddenItemsCardTileComponent(rootNode, index));
			}

			return tiles;
		}


		private ICardCellView[] CreateCellsViews(AbstractNode rootNode)
		{
			var views															= new ICardCellView[CellCount];

			for (var i = 0; i < CellCount; i++)
			{
				// Buttons are found by the ids "item_0" to "item_24"; the text states holder is
				// looked up inside each button, not at the root.
				var cellButton													= rootNode.FindByIdAndVerify<AbstractButtonNode>($"item_{i}");
				var cellStates													= cellButton.FindByIdAndVerify<IControlComponentHolder>("text_states");
				// Reading _tiles here requires CreateTiles to have run, which the constructor
				// order ensures.
				var tile														= _tiles[i];

				// Every cell uses the same dauber size, taken from the "dauber_size" node.
				views[i]														= new HiddenItemsCardCellView(cellButton, cellStates, _dauberSizeNode.BoundingRect.Size(), tile);
			}

			return views;
		}
	}
}
