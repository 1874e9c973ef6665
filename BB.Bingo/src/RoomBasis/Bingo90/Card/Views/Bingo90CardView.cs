/*
 * Builds and drives a Bingo90 card view from a scene node tree. The constructor resolves named
 * child nodes and caches several sizes. It then creates one cell view per "item_{n}" button,
 * paired by position with a background state holder. Callers attach render nodes, the bingo
 * button, the achieved-item view and the shadow card into placeholders. Good bingo, bad bingo,
 * darkening and freezing are shown as named states on the "card_states" node. Enabled, Visible and
 * LayoutScale are passed on to every cell. The bingo button is optional, and methods that use it
 * check IsBingoButtonSupported first.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Device;
using BB.Features.Inventory.CollectionItems.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    internal class Bingo90CardView : UiControl, IBingo90CardView, ICardView, IContentView, IDisposableOwner, IXToGoNotificationCardView
    {
        private readonly Size _mobileCardSize;
        private readonly Size _singleNotMobileCardSize;
        private readonly ControlNode _dauberSizeNode;
        private readonly ControlNode _smallCardSizeNode;
        private readonly ControlNode _cardStatesNode;
        private readonly ContainerNode _underNumPlaceholder;
        private readonly ContainerNode _dauberPlaceholder;
        private readonly ContainerNode _bingoButtonPlaceholder;
        private readonly ContainerNode _itemAchievedPlaceholder;
        private readonly ContainerNode _shadowCardPlaceholder;
        private readonly IReadOnlyList<IBingo90CardCellView> _cellsViews;
        private readonly IControlComponentHolder _shadowCardStates;
        /// <summary>
        /// Opaque white. ShowCollectionItemAchievedAnimation restores the shadow card item's tint
        /// to this value.
        /// </summary>
        private readonly Monosyne.Color _collectionItemDefaultColor = new Monosyne.Color(255, 255, 255, 255);
        /// <summary>
        /// This field and _shadowCardColorNode are assigned only in SetShadowCard and stay null
        /// until it is called.
        /// </summary>
        private ICollectionItemView _shadowCardView;
        private ColorCorrectionNode _shadowCardColorNode;
        public Bingo90CardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IScreenInfo screenInfo) : base(rootNode, contentManager)
        {
            _dauberSizeNode = rootNode.FindByIdAndVerify<ControlNode>("dauber_size");
            _smallCardSizeNode = rootNode.FindByIdAndVerify<ControlNode>("small_card_size");
            _cardStatesNode = rootNode.FindByIdAndVerify<ControlNode>("card_states");
            _dauberPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
            _underNumPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("feature_under_num_ph");
            _bingoButtonPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_btn_ph");
            _itemAchievedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");
            _shadowCardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("shadow_card_ph");
            _shadowCardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shadow_card");
            // The padded or unpadded mobile size is chosen once here, based on screenInfo. Later
            // state changes do not alter the cached value.
            _mobileCardSize = screenInfo.IsPaddingAvailable
                ? rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size_padded").BoundingRect.Size()
                : rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size").BoundingRect.Size();
            _singleNotMobileCardSize = rootNode.FindByIdAndVerify<ContainerNode>("single_notmobile_card_size").BoundingRect.Size();
            FramePulse = _cardStatesNode.FramePulse;
            // This must run after _dauberSizeNode is assigned, because CreateCellsViews reads its
            // bounds.
            _cellsViews = CreateCellsViews();
        }

        /// <summary>
        /// This property and the placeholder properties below look up their node on every access
        /// rather than caching it.
        /// </summary>
        public ContainerNode CardBackgroundHolder => _cardStatesNode.FindByIdAndVerify<ContainerNode>("card_bg");

        public ContainerNode OverNumPlaceholder => _cardStatesNode.FindByIdAndVerify<ContainerNode>("feature_over_num_ph");

        public ContainerNode BingoPlaceholder => _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_ph");

        public ContainerNode BadBingoCountdownPlaceholder => _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_top_ph");

        public RenderStatesNode UnderDauberPlaceholder => _cardStatesNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_target");

        public ContainerNode XToGoPlaceholder => _cardStatesNode.FindByIdAndVerify<ContainerNode>("xtg_ph");

        /// <summary>
        /// This is true only once SetBingoButton has stored a non-null view.
        /// </summary>
        public bool IsBingoButtonSupported => BingoButtonView != null;

        public IBingoButtonView BingoButtonView { get; private set; }

        /// <summary>
        /// Always null here; SetCollectionItemPreviewWidget also ignores its argument.
        /// </summary>
        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView => null;

        public IReadOnlyList<ICardCellView> CellsViews => _cellsViews;

        public Size SingleCardNotMobileSize => _singleNotMobileCardSize;

        private Vector2D _layoutScale = Vector2D.One;
        /// <summary>
        /// The setter stores the scale and pushes the same value to every cell view.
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

        /// <summary>
        /// Write-only. The value goes to the bingo button, when one is set, and to all cells.
        /// </summary>
        public bool Enabled
        {
            set
            {
                if (IsBingoButtonSupported)
                {
                    BingoButtonView.SetButtonEnabled(value);
                }

                CellsViews.ForEach(v => v.Enabled = value);
            }
        }

        public bool Visible
        {
            get => Content.Visible;
            set
            {
                // The early return means cells get a QueueVisibility call only when the visibility
                // actually changes.
                if (Content.Visible == value)
                {
                    return;
                }

                Content.Visible = value;
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        public IFramePulse FramePulse { get; }

        /// <summary>
        /// True while card_states is in "dis_b_hide", the state that RemoveCardFreeze sets.
        /// </summary>
        public bool IsCardUnfreezing => _cardStatesNode.InState("dis_b_hide");

        /// <summary>
        /// Both sizes are read live from node bounds: small mode uses the "small_card_size" node,
        /// otherwise "card_states". The mobile size, by contrast, is cached at construction.
        /// </summary>
        public Monosyne.Size GetCardSize(bool isSmallMode)
        {
            if (isSmallMode)
            {
                return _smallCardSizeNode.BoundingRect.Size();
            }
            return _cardStatesNode.BoundingRect.Size();
        }

        public Monosyne.Size GetMobileCardSize()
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
        /// Good and bad bingo both disable the bingo button first. They differ only in the card
        /// state: "dis" for good, "dis_2" for bad.
        /// </summary>
        public void SetGoodBingo()
        {
            DeactivateBingoButton();
            _cardStatesNode.ToState("dis");
        }

        public void SetBadBingo() {
            DeactivateBingoButton();
            _cardStatesNode.ToState("dis_2");
        }

        /// <summary>
        /// With no bingo button this does nothing. Otherwise the button is made non-interactive and
        /// also moved to its disabled look.
        /// </summary>
        public void DeactivateBingoButton() {
            if (!IsBingoButtonSupported) return;
            BingoButtonView.SetButtonEnabled(false);
            BingoButtonView.ToDisableState();
        }

        /// <summary>
        /// The button is attached under its placeholder before being stored. From then on,
        /// IsBingoButtonSupported is true.
        /// </summary>
        public void SetBingoButton(IBingoButtonView buttonView)
        {
            _bingoButtonPlaceholder.AddChild(buttonView);
            BingoButtonView = buttonView;
        }

        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            _itemAchievedPlaceholder.AddChild(collectionItemAchievedView);
        }

        /// <summary>
        /// The item view is nested inside the colour node, which is owned by Content and placed in
        /// the shadow placeholder. Both references are kept for
        /// ShowCollectionItemAchievedAnimation.
        /// </summary>
        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            Content.AddOwnership(colorNode);
            _shadowCardPlaceholder.AddChild(colorNode);
            _shadowCardColorNode = colorNode;
            _shadowCardView = collectionItemView;
        }

        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
        }

        /// <summary>
        /// This returns a sequence. First it instantly sets "label_show" for a new collection item
        /// or "label_hide" otherwise. Then it changes to "appear" and waits for that state.
        /// </summary>
        public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem)
        {
            return new SequenceInterval(
                isNewCollectionItem
                    ? new FuncIntervalAction(() => _shadowCardStates.ToState("label_show"), true)
                    : new FuncIntervalAction(() => _shadowCardStates.ToState("label_hide"), true),
                _shadowCardStates.ChangeStateAndWait("appear")
            );
        }

        public void ShowCollectionItemAchievedAnimation()
        {
            // This returns without effect until SetShadowCard has supplied the colour node.
            if (_shadowCardStates == null || _shadowCardColorNode == null) return;

            // The colour offset is cleared to transparent and the item tint reset to white before
            // the "achieve" state plays.
            _shadowCardColorNode.ColorCorrectionModel.ColorOffset = new ColorF(Monosyne.Color.Transparent);
            _shadowCardView.Content.TransformModel.Color = _collectionItemDefaultColor;
            _shadowCardStates.ToState("achieve");
        }

        /// <summary>
        /// This uses the same "dis_b_anim" state as SetCardFreeze.
        /// </summary>
        public void DarkenCard()
        {
            _cardStatesNode.ToState("dis_b_anim");
        }

        /// <summary>
        /// Only hidden cells are changed. Each hidden model's Index must be a valid position in the
        /// cell list; for example, Index 4 blanks the fifth cell view.
        /// </summary>
        public void SetupCells(IReadOnlyList<CellModel> cellModels)
        {
            cellModels.Where(x => x.IsHidden).ForEach(x =>
            {
                _cellsViews[x.Index].SetBlankState();
            });
        }

        private IBingo90CardCellView[] CreateCellsViews()
        {
            // Backgrounds and buttons are both collected by the "item_{0}" pattern and paired by
            // position i. So there must be at least as many background holders as buttons.
            var numbersBackgroundStates = _rootNode.FindByIdAndVerify<AbstractNode>("numbers_bg").FindByIndexFormat<IControlComponentHolder>("item_{0}").ToArray();
            var buttonNodes = _rootNode.FindByIdAndVerify<AbstractNode>("numbers").FindByIndexFormat<AbstractButtonNode>("item_{0}").ToArray();

            // The number of cells equals the number of buttons found under "numbers".
            var cellViews = new IBingo90CardCellView[buttonNodes.Length];

            for (int i = 0; i < cellViews.Length; i++)
            {
                IControlComponentHolder enumTextStyleStates = buttonNodes[i].FindByIdAndVerify<IControlComponentHolder>("text_states");

                // Every cell receives the same dauber size, taken from the "dauber_size" node's
                // bounds.
                Size dauberSize = _dauberSizeNode.BoundingRect.Size();
                cellViews[i] = new Bingo90CardCellView(buttonNodes[i], enumTextStyleStates, dauberSize, numbersBackgroundStates[i]);
            }
            return cellViews;
        }

        public void SetCardFreeze() {
            _cardStatesNode.ToState("dis_b_anim");
        }

        /// <summary>
        /// "dis_b_hide" is the state that IsCardUnfreezing checks for.
        /// </summary>
        public void RemoveCardFreeze() {
            _cardStatesNode.ToState("dis_b_hide");
        }
    }
}
