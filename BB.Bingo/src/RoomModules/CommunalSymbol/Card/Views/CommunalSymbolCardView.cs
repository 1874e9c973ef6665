/*
 * Presents a 5x5 bingo card for the communal-symbol room by looking up named nodes in a loaded
 * scene and switching their visual states. The constructor resolves every node it needs, and it
 * builds the 25 cell views up front. Later calls then only change named states: "card_states" for
 * good and bad bingo, shake and shadow card, "card_lock_touch" for input locking, "border_card"
 * and "target" for highlights, and one "column_N" node per column for shifting. Each column's
 * current shift offset is kept in memory, so the shift animation it picks depends on earlier
 * ShiftColumnAsync calls.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Device;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
    internal class CommunalSymbolCardView : UiControl, ICommunalSymbolCardView
    {
        /// <summary>
        /// CellCount must match the number of "item_N" nodes in the scene, because SetupCells
        /// verifies item_0 through item_24.
        /// </summary>
        private const int CellCount = 25;

        /// <summary>
        /// Used both as the number of "column_N" nodes and as the modulus for column shift offsets.
        /// </summary>
        private const int ColumnsCount = 5;
        private readonly Size _mobileCardSize;

        private readonly ControlNode _dauberSizeNode;
        private readonly ControlNode _smallCardSizeNode;
        private readonly ControlNode _cardStatesNode;
        private readonly ContainerNode _underNumPlaceholder;
        private readonly ContainerNode _dauberPlaceholder;
        private readonly ContainerNode _bingoButtonPlaceholder;
        private readonly IControlComponentHolder _borderStatesNode;
        private readonly IControlComponentHolder _targetStatesNode;
        /// <summary>
        /// Current shift offset per column index, in the range 0..4; it picks the state names
        /// played by ShiftColumnAsync.
        /// </summary>
        private readonly Dictionary<int, int> _columnIndexShiftMap;
        private readonly ControlNode _userInteractionsStates;
        private readonly Dictionary<int, IControlComponentHolder> _columnIndexColumnNodeMap;
        private readonly ContainerNode _numbersPlaceholder;
        private readonly ContainerNode _symbolItemsPlaceholder;
        private readonly ContainerNode _itemAchievedPlaceholder;

        public CommunalSymbolCardView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IScreenInfo screenInfo)
            : base(rootNode, contentManager)
        {
            // Every column starts unshifted at offset 0.
            _columnIndexShiftMap = Enumerable.Range(0, ColumnsCount).ToDictionary(x => x, x => 0);
            _dauberSizeNode = rootNode.FindByIdAndVerify<ControlNode>("dauber_size");
            _smallCardSizeNode = rootNode.FindByIdAndVerify<ControlNode>("small_card_size");
            _cardStatesNode = rootNode.FindByIdAndVerify<ControlNode>("card_states");
            _dauberPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("dauber_ph");
            _underNumPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("feature_under_num_ph");
            _bingoButtonPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_btn_ph");
            _symbolItemsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_bounce_container");
            _itemAchievedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_achieved_ph");
            // The mobile size is read once, from the padded layout node when the screen reports
            // padding.
            _mobileCardSize = screenInfo.IsPaddingAvailable
                ? rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size_padded").BoundingRect.Size()
                : rootNode.FindByIdAndVerify<ContainerNode>("mobile_card_size").BoundingRect.Size();
            _borderStatesNode = rootNode.FindByIdAndVerify<IControlComponentHolder>("border_card");
            _userInteractionsStates = rootNode.FindByIdAndVerify<ControlNode>("card_lock_touch");
            // Builds the map from column index 0..4 to its "column_0".."column_4" state node.
            _columnIndexColumnNodeMap = Enumerable.Range(0, ColumnsCount)
                .ToDictionary(x => x, x => _cardStatesNode.FindByIdAndVerify<IControlComponentHolder>($"column_{x}"));
            // The same "target" node is both the fly-in destination for symbols and the holder of
            // the target show/hide states.
            var targetNode = rootNode.FindByIdAndVerify<ControlNode>("target");
            SymbolFlyTargetNode = targetNode;
            _targetStatesNode = targetNode;
            _numbersPlaceholder = _cardStatesNode.FindByIdAndVerify<ContainerNode>("numbers");
            FramePulse = _cardStatesNode.FramePulse;
            // Cells are built last, after _dauberSizeNode and _numbersPlaceholder are resolved,
            // because SetupCells reads both.
            SetupCells();
        }

        public AbstractNode SymbolFlyTargetNode { get; }

        /// <summary>
        /// These placeholders are looked up by id on each access rather than cached.
        /// </summary>
        public ContainerNode CardBackgroundHolder =>
            _cardStatesNode.FindByIdAndVerify<ContainerNode>("card_bg");

        public ContainerNode OverNumPlaceholder =>
            _cardStatesNode.FindByIdAndVerify<ContainerNode>("feature_over_num_ph");

        public ContainerNode BingoPlaceholder =>
            _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_ph");

        public ContainerNode BadBingoCountdownPlaceholder =>
            _cardStatesNode.FindByIdAndVerify<ContainerNode>("bingo_ph");


        /// <summary>
        /// Shadow card visuals are attached here by SetShadowCard.
        /// </summary>
        public RenderStatesNode UnderDauberPlaceholder =>
            _cardStatesNode.FindByIdAndVerify<RenderStatesNode>("shadow_card_ph");

        /// <summary>
        /// The bingo button is optional; it exists only after SetBingoButton has been called.
        /// </summary>
        public bool IsBingoButtonSupported => BingoButtonView != null;
        public IBingoButtonView BingoButtonView { get; private set; }
        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; private set; }
        public IReadOnlyList<ICardCellView> CellsViews { get; private set; }
        private Vector2D _layoutScale = Vector2D.One;

        /// <summary>
        /// Setting the scale pushes the same value to every cell view, so cells always follow the
        /// card.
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
        /// Write-only; it toggles the bingo button, if one is set, and every cell together.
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
            // The early return keeps cells from queuing a visibility change when the value does
            // not change.
            set
            {
                if (Content.Visible == value)
                {
                    return;
                }

                Content.Visible = value;
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        public IFramePulse FramePulse { get; }
        public bool IsCardUnfreezing => false;

        #region Public methods

        /// <summary>
        /// Small mode measures the "small_card_size" node, otherwise the "card_states" node is
        /// measured.
        /// </summary>
        public Size GetCardSize(bool isSmallMode)
        {
            return isSmallMode
                ? _smallCardSizeNode.BoundingRect.Size()
                : _cardStatesNode.BoundingRect.Size();
        }

        public Size GetMobileCardSize() => _mobileCardSize;

        public void SetDaubRenderNode(GridCoverRenderNodeBase node)
        {
            _dauberPlaceholder.AddChild(node);
        }

        public void SetFeatureModsRenderNode(GridCoverRenderNodeBase node)
        {
            _underNumPlaceholder.AddChild(node);
        }

        /// <summary>
        /// Good bingo and bad bingo both disable the button first, then move the card to "dis" or
        /// "dis_2".
        /// </summary>
        public void SetGoodBingo()
        {
            DeactivateBingoButton();
            _cardStatesNode.ToState("dis");
        }

        public void SetBadBingo()
        {
            DeactivateBingoButton();
            _cardStatesNode.ToState("dis_2");
        }

        public void SetCardFreeze()
        {
        }
        
        public void RemoveCardFreeze()
        {
        }

        /// <summary>
        /// Disables input on the button and also switches it to its disabled look; this does
        /// nothing when no button is set.
        /// </summary>
        public void DeactivateBingoButton()
        {
            if (!IsBingoButtonSupported)
            {
                return;
            }

            BingoButtonView.SetButtonEnabled(false);
            BingoButtonView.ToDisableState();
        }

        /// <summary>
        /// Attaching the view under the placeholder and storing it makes IsBingoButtonSupported
        /// true from then on.
        /// </summary>
        public void SetBingoButton(IBingoButtonView buttonView)
        {
            AddChild(_bingoButtonPlaceholder, buttonView);
            BingoButtonView = buttonView;
        }

        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            AddChild(_itemAchievedPlaceholder, collectionItemAchievedView);
        }

        /// <summary>
        /// Only enabled is used; isNewCollectionItem has no effect here.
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
        /// The item view goes inside the colour-correction node, and the card's content takes
        /// ownership of that node before it is placed under the shadow placeholder.
        /// </summary>
        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            Content.AddOwnership(colorNode);
            UnderDauberPlaceholder.AddChild(colorNode);
        }

        /// <summary>
        /// Shares the achieved placeholder with SetCollectionItemAchieved, and also stores the
        /// widget for later access.
        /// </summary>
        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
            AddChild(_itemAchievedPlaceholder, collectionItemPreviewWidgetView);
            CollectionItemPreviewWidgetView = collectionItemPreviewWidgetView;
        }

        public void LockCard()
        {
            _userInteractionsStates.ToState("locked");
        }

        public void UnlockCard()
        {
            _userInteractionsStates.ToState("unlocked");
        }

        public void ShakeCard()
        {
            _cardStatesNode.ToState("shake");
        }

        public void ShowBorderHighlight()
        {
            _borderStatesNode.ToState("show_anim");
        }

        public void HideBorderHighlight()
        {
            _borderStatesNode.ToState("hide_anim");
        }

        public void ShowSymbolTarget()
        {
            _targetStatesNode.ToState("show");
        }

        public void HideSymbolTarget()
        {
            _targetStatesNode.ToState("hide");
        }

        public void SetSymbolTargetDefaultState()
        {
            _targetStatesNode.ToState("default");
        }

        public void SetCardSymbolItemView(ICommunalSymbolCardSymbolItemView view)
        {
            AddChild(_symbolItemsPlaceholder, view);
        }

        public void RemoveCardSymbolItemView(ICommunalSymbolCardSymbolItemView view)
        {
            _symbolItemsPlaceholder.RemoveChild(view);
        }

        /// <summary>
        /// Shifts one column down by ShiftsNumber positions, wrapping at ColumnsCount. Example: a
        /// column at offset 3 shifted by 4 plays "shift_down_3_4", then settles in "default_2" (3 +
        /// 4 = 7, minus 5). A single subtraction brings the offset back into 0..4 only while
        /// currentShift + ShiftsNumber stays below 10.
        /// </summary>
        public async Task ShiftColumnAsync(CommunalSymbolColumnEffectModel columnEffectModel, bool isAnimated,
            CancellationToken token)
        {
            var columnStatesNode = _columnIndexColumnNodeMap[columnEffectModel.ColumnIndex];
            var currentShift = _columnIndexShiftMap[columnEffectModel.ColumnIndex];
            var newShift = currentShift + columnEffectModel.ShiftsNumber;
            if (newShift >= ColumnsCount)
            {
                newShift -= ColumnsCount;
            }

            if (isAnimated)
            {
                // The animation is chosen by the starting offset and the step count, so the stored
                // offset must match what the scene currently shows.
                await columnStatesNode.ToStateAsync($"shift_down_{currentShift}_{columnEffectModel.ShiftsNumber}", token);
                // On cancellation after the animation, neither the final state nor the stored
                // offset is updated, so the column keeps its old offset.
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // The non-animated path jumps straight to the resting state for the new offset.
            columnStatesNode.ToState($"default_{newShift}");
            _columnIndexShiftMap[columnEffectModel.ColumnIndex] = newShift;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Creates one cell view per "item_i" button. Each cell gets its text-state and
        /// item-container children, the dauber node's size, and the shared numbers placeholder.
        /// </summary>
        private void SetupCells()
        {

            var cellsViews = new ICardCellView[CellCount];
            for (var i = 0; i < CellCount; i++)
            {
                var buttonNode = _cardStatesNode.FindByIdAndVerify<ButtonNode>($"item_{i}");

                var cellView = new CommunalSymbolCardCellView(buttonNode,
                    buttonNode.FindByIdAndVerify<IControlComponentHolder>("text_states"),
                    buttonNode.FindByIdAndVerify<IControlComponentHolder>("item_container"),
                    _dauberSizeNode.BoundingRect.Size(),
                    _numbersPlaceholder);
                cellsViews[i] = cellView;
            }

            CellsViews = cellsViews;
        }

        #endregion
    }
}
