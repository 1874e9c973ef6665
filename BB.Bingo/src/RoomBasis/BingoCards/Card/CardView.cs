/*
 * Wraps a loaded bingo card scene as a view. InitializeComponents looks up named nodes level by
 * level: first the size markers and the card_states node, then the placeholders inside
 * card_states, then the 25 item buttons under numbers, then each button's nested text nodes. The
 * constructor reads fields that only InitializeComponents assigns, so those lookups must already
 * have run when base(...) returns. After that, the constructor measures the mobile size and wraps
 * each button in a CardCellView. Callers attach other views through the Set* methods and
 * placeholder properties, while bingo and freeze changes become string events sent to the
 * card_states state machine.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Device;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Patterns;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    /// <summary>
    /// Ties the class to a scene resource path and object file. Every id passed to FindById in
    /// InitializeComponents is looked up in the hierarchy under the root node that this view is
    /// built on.
    /// </summary>
    [SceneResource("builtin/bingo/card", "card.object")]
    class CardView : UiControl, ICardView
    {
        /// <summary>
        /// Caps the size of the cell view array in CreateCellsViews. With 25 button nodes the cap
        /// is Math.Min(25, 25) = 25, so every button gets a cell view.
        /// </summary>
        const int CellCount = 25;

        /// <summary>
        /// Set once in the constructor and never recomputed. It is the bounding size of either the
        /// padded or the plain mobile size marker.
        /// </summary>
        private readonly Size _mobileCardSize;
        /// <summary>
        /// Stays null until SetBingoButton runs. IsBingoButtonSupported, Enabled and
        /// DeactivateBingoButton all check it before touching the button.
        /// </summary>
        private IBingoButtonView _bingoButtonView;
        /// <summary>
        /// Starts at Vector2D.One. The getter returns this stored value, not one read back from the
        /// cells.
        /// </summary>
        private Vector2D _layoutScale = Vector2D.One;

        /// <summary>
        /// These marker nodes are only measured. GetCardSize and the constructor read their
        /// BoundingRect sizes to report card dimensions.
        /// </summary>
        private ControlNode _mobile_card_size;
        private ControlNode _mobile_card_size_four_cards;
        private ControlNode _mobile_card_size_padded;
        private ControlNode _small_card_size;
        /// <summary>
        /// Root of the card's visual states. Private helpers send it the "dis", "dis_b_anim" and
        /// "dis_b_hide" events, GetPopAnimationAction switches its state, and its FramePulse and
        /// bounds are exposed to callers.
        /// </summary>
        private ControlNode _card_states;
        /// <summary>
        /// Its bounding size is handed unchanged to every CardCellView created in CreateCellsViews.
        /// </summary>
        private ControlNode _dauber_size;
        private ColorCorrectionNode _card_bg;
        private RenderStatesNode _shadow_card_ph;
        private ContainerNode _dauber_ph;
        private ContainerNode _feature_under_num_ph;
        /// <summary>
        /// Parent node of the 25 item buttons, which InitializeComponents looks up from here and
        /// not from the root.
        /// </summary>
        private RenderStatesNode _numbers;
        private ContainerNode _feature_over_num_ph;
        private ContainerNode _bingo_btn_ph;
        private ContainerNode _bingo_ph;
        private ContainerNode _item_achieved_ph;

        /// <summary>
        /// Declared in strides of five (0, 5, 10, 15, 20, then 1, 6, ...). CreateCellsViews still
        /// lists them in plain numeric order 0..24, so a cell's index in CellsViews matches the
        /// number in its node id.
        /// </summary>
        private ButtonNode _item_0;
        private ButtonNode _item_5;
        private ButtonNode _item_10;
        private ButtonNode _item_15;
        private ButtonNode _item_20;
        private ButtonNode _item_1;
        private ButtonNode _item_6;
        private ButtonNode _item_11;
        private ButtonNode _item_16;
        private ButtonNode _item_21;
        private ButtonNode _item_2;
        private ButtonNode _item_7;
        private ButtonNode _item_12;
        private ButtonNode _item_17;
        private ButtonNode _item_22;
        private ButtonNode _item_3;
        private ButtonNode _item_8;
        private ButtonNode _item_13;
        private ButtonNode _item_18;
        private ButtonNode _item_23;
        private ButtonNode _item_4;
        private ButtonNode _item_9;
        private ButtonNode _item_14;
        private ButtonNode _item_19;
        private ButtonNode _item_24;

        /// <summary>
        /// Per-button child nodes found by the id "text_blink_states" in InitializeComponents. Each
        /// one is the starting point for that button's item_states lookup.
        /// </summary>
        private ControlNode _item_0_text_blink_states;
        private ControlNode _item_5_text_blink_states;
        private ControlNode _item_10_text_blink_states;
        private ControlNode _item_15_text_blink_states;
        private ControlNode _item_20_text_blink_states;
        private ControlNode _item_1_text_blink_states;
        private ControlNode _item_6_text_blink_states;
        private ControlNode _item_11_text_blink_states;
        private ControlNode _item_16_text_blink_states;
        private ControlNode _item_21_text_blink_states;
        private ControlNode _item_2_text_blink_states;
        private ControlNode _item_7_text_blink_states;
        private ControlNode _item_12_text_blink_states;
        private ControlNode _item_17_text_blink_states;
        private ControlNode _item_22_text_blink_states;
        private ControlNode _item_3_text_blink_states;
        private ControlNode _item_8_text_blink_states;
        private ControlNode _item_13_text_blink_states;
        private ControlNode _item_18_text_blink_states;
        private ControlNode _item_23_text_blink_states;
        private ControlNode _item_4_text_blink_states;
        private ControlNode _item_9_text_blink_states;
        private ControlNode _item_14_text_blink_states;
        private ControlNode _item_19_text_blink_states;
        private ControlNode _item_24_text_blink_states;

        /// <summary>
        /// Found under each button's text_blink_states node. Each one is the starting point for
        /// that button's text_states lookup.
        /// </summary>
        private ControlNode _item_0_text_blink_states_item_states;
        private ControlNode _item_5_text_blink_states_item_states;
        private ControlNode _item_10_text_blink_states_item_states;
        private ControlNode _item_15_text_blink_states_item_states;
        private ControlNode _item_20_text_blink_states_item_states;
        private ControlNode _item_1_text_blink_states_item_states;
        private ControlNode _item_6_text_blink_states_item_states;
        private ControlNode _item_11_text_blink_states_item_states;
        private ControlNode _item_16_text_blink_states_item_states;
        private ControlNode _item_21_text_blink_states_item_states;
        private ControlNode _item_2_text_blink_states_item_states;
        private ControlNode _item_7_text_blink_states_item_states;
        private ControlNode _item_12_text_blink_states_item_states;
        private ControlNode _item_17_text_blink_states_item_states;
        private ControlNode _item_22_text_blink_states_item_states;
        private ControlNode _item_3_text_blink_states_item_states;
        private ControlNode _item_8_text_blink_states_item_states;
        private ControlNode _item_13_text_blink_states_item_states;
        private ControlNode _item_18_text_blink_states_item_states;
        private ControlNode _item_23_text_blink_states_item_states;
        private ControlNode _item_4_text_blink_states_item_states;
        private ControlNode _item_9_text_blink_states_item_states;
        private ControlNode _item_14_text_blink_states_item_states;
        private ControlNode _item_19_text_blink_states_item_states;
        private ControlNode _item_24_text_blink_states_item_states;

        /// <summary>
        /// Found under each item_states node. CreateCellsViews does its own lookup of "text_states"
        /// from the button and does not read these fields.
        /// </summary>
        private ControlNode _item_0_text_blink_states_item_states_text_states;
        private ControlNode _item_5_text_blink_states_item_states_text_states;
        private ControlNode _item_10_text_blink_states_item_states_text_states;
        private ControlNode _item_15_text_blink_states_item_states_text_states;
        private ControlNode _item_20_text_blink_states_item_states_text_states;
        private ControlNode _item_1_text_blink_states_item_states_text_states;
        private ControlNode _item_6_text_blink_states_item_states_text_states;
        private ControlNode _item_11_text_blink_states_item_states_text_states;
        private ControlNode _item_16_text_blink_states_item_states_text_states;
        private ControlNode _item_21_text_blink_states_item_states_text_states;
        private ControlNode _item_2_text_blink_states_item_states_text_states;
        private ControlNode _item_7_text_blink_states_item_states_text_states;
        private ControlNode _item_12_text_blink_states_item_states_text_states;
        private ControlNode _item_17_text_blink_states_item_states_text_states;
        private ControlNode _item_22_text_blink_states_item_states_text_states;
        private ControlNode _item_3_text_blink_states_item_states_text_states;
        private ControlNode _item_8_text_blink_states_item_states_text_states;
        private ControlNode _item_13_text_blink_states_item_states_text_states;
        private ControlNode _item_18_text_blink_states_item_states_text_states;
        private ControlNode _item_23_text_blink_states_item_states_text_states;
        private ControlNode _item_4_text_blink_states_item_states_text_states;
        private ControlNode _item_9_text_blink_states_item_states_text_states;
        private ControlNode _item_14_text_blink_states_item_states_text_states;
        private ControlNode _item_19_text_blink_states_item_states_text_states;
        private ControlNode _item_24_text_blink_states_item_states_text_states;

        /// <summary>
        /// Text nodes with id "numbers" found under each text_states node. Nothing else in this
        /// class reads them after InitializeComponents assigns them.
        /// </summary>
        private BitmapTextNode2 _item_0_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_5_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_10_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_15_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_20_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_1_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_6_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_11_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_16_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_21_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_2_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_7_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_12_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_17_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_22_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_3_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_8_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_13_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_18_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_23_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_4_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_9_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_14_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_19_text_blink_states_item_states_text_states_numbers;
        private BitmapTextNode2 _item_24_text_blink_states_item_states_text_states_numbers;


        /// <summary>
        /// Becomes true once SetBingoButton has stored a non-null button view. Callers can test it
        /// before using BingoButtonView, which is null otherwise.
        /// </summary>
        public bool IsBingoButtonSupported => _bingoButtonView != null;
        public IBingoButtonView BingoButtonView => _bingoButtonView;
        /// <summary>
        /// Null until SetCollectionItemPreviewWidget stores a widget. The setter is private, so
        /// only that method changes it.
        /// </summary>
        public ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; private set; }
        /// <summary>
        /// Built once in the constructor and never replaced. It holds 25 entries in numeric item
        /// order, and LayoutScale, Enabled and Visible all fan out over it.
        /// </summary>
        public IReadOnlyList<ICardCellView> CellsViews { get; }
        /// <summary>
        /// Refers to the shadow_card_ph node. SetShadowCard attaches its color node here.
        /// </summary>
        public RenderStatesNode UnderDauberPlaceholder => _shadow_card_ph;
        public ContainerNode BingoPlaceholder => _bingo_ph;
        /// <summary>
        /// Returns the same _bingo_ph node as BingoPlaceholder, so anything attached through either
        /// property lands in one container.
        /// </summary>
        public ContainerNode BadBingoCountdownPlaceholder => _bingo_ph;
        public ContainerNode OverNumPlaceholder => _feature_over_num_ph;
        /// <summary>
        /// Exposes the background color-correction node through the ContainerNode type, so callers
        /// can add children to it.
        /// </summary>
        public ContainerNode CardBackgroundHolder => _card_bg;

        /// <summary>
        /// Setting this stores the value and pushes it to every cell view. Cells therefore follow
        /// the card scale only when it is assigned through this property.
        /// </summary>
        public Vector2D LayoutScale
        {
            get { return _layoutScale; }
            set
            {
                _layoutScale = value;
                CellsViews.ForEach(v => v.LayoutScale = value);
            }
        }

        /// <summary>
        /// Write-only. It sets the bingo button's enabled flag when a button exists and always sets
        /// Enabled on every cell. For example, false disables the button and all 25 cells together.
        /// </summary>
        public bool Enabled
        {
            set
            {
                if (IsBingoButtonSupported) _bingoButtonView.SetButtonEnabled(value);
                CellsViews.ForEach(v => v.Enabled = value);
            }
        }

        /// <summary>
        /// Reads and writes the scene content's own Visible flag.
        /// </summary>
        public bool Visible
        {
            get => Content.Visible;
            set
            {
                // Returns early when the value is unchanged, so repeated assignments do not queue
                // the same visibility again on all 25 cells.
                if (Content.Visible == value) return;

                Content.Visible = value;
                // Cells receive a queued visibility request instead of a direct assignment. Their
                // timing is decided inside CardCellView.
                CellsViews.ForEach(v => v.QueueVisibility(value));
            }
        }

        /// <summary>
        /// The frame pulse of the card_states node, captured once in the constructor.
        /// </summary>
        public IFramePulse FramePulse { get; }
        /// <summary>
        /// True while card_states is in the "dis_b_hide" state, which has the same name as the
        /// event sent by RemoveCardFreeze.
        /// </summary>
        public bool IsCardUnfreezing => _card_states.InState("dis_b_hide");

        /// <summary>
        /// Needs the base constructor to have run InitializeComponents first, because the next
        /// lines read _mobile_card_size_padded, _mobile_card_size and _card_states, which only that
        /// method assigns.
        /// </summary>
        public CardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IScreenInfo screenInfo) :
            base(rootNode, contentManager)
        {
            // Chooses the padded marker when the screen reports padding is available, otherwise
            // the plain one. The result is fixed for the life of the view, so a later change in
            // padding is not reflected.
            _mobileCardSize = screenInfo.IsPaddingAvailable ?
                _mobile_card_size_padded.BoundingRect.Size() :
                _mobile_card_size.BoundingRect.Size();
            FramePulse = _card_states.FramePulse;
            // Must run after InitializeComponents has filled the button and _dauber_size fields,
            // since CreateCellsViews reads them.
            CellsViews = CreateCellsViews();
        }

        /// <summary>
        /// Full mode measures the whole card_states node, and small mode measures the separate
        /// small_card_size marker. Both are read live from the scene on each call.
        /// </summary>
        public Size GetCardSize(bool isSmallMode)
        {
            return !isSmallMode ? _card_states.BoundingRect.Size() : _small_card_size.BoundingRect.Size();
        }

        /// <summary>
        /// Returns the size cached in the constructor without measuring again.
        /// </summary>
        public Size GetMobileCardSize()
        {
            return _mobileCardSize;
        }

        /// <summary>
        /// Adds the node as one more child of _dauber_ph. Nothing here removes an earlier node, so
        /// repeated calls stack children.
        /// </summary>
        public void SetDaubRenderNode(Common.Nodes.GridCoverRenderNodeBase node)
        {
            _dauber_ph.AddChild(node);
        }

        /// <summary>
        /// Adds the node under _feature_under_num_ph, with the same add-only behavior as
        /// SetDaubRenderNode.
        /// </summary>
        public void SetFeatureModsRenderNode(Common.Nodes.GridCoverRenderNodeBase node)
        {
            _feature_under_num_ph.AddChild(node);
        }

        /// <summary>
        /// The button is deactivated before the "dis" event is sent. Without a bingo button, only
        /// the event is sent.
        /// </summary>
        public void SetGoodBingo()
        {
            DeactivateBingoButton();
            Card_states_Dis();
        }

        /// <summary>
        /// Takes exactly the same two steps as SetGoodBingo, so good and bad bingo look the same at
        /// this level.
        /// </summary>
        public void SetBadBingo()
        {
            DeactivateBingoButton();
            Card_states_Dis();
        }

        /// <summary>
        /// Sends "dis_b_anim" to card_states. It is reversed only through RemoveCardFreeze.
        /// </summary>
        public void SetCardFreeze()
        {
            Card_states_DisBAnim();
        }

        /// <summary>
        /// Sends "dis_b_hide". IsCardUnfreezing reports true while card_states is in the state of
        /// that name.
        /// </summary>
        public void RemoveCardFreeze()
        {
            Card_states_DisBHide();
        }

        /// <summary>
        /// Does nothing when no button is set. Otherwise it first blocks input on the button and
        /// then moves the button's visuals to its disabled state.
        /// </summary>
        public void DeactivateBingoButton()
        {
            if (!IsBingoButtonSupported) return;
            _bingoButtonView.SetButtonEnabled(false);
            _bingoButtonView.ToDisableState();
        }

        /// <summary>
        /// Parents the button under _bingo_btn_ph and then keeps it as the current button. A second
        /// call replaces the stored reference, and from then on Enabled and DeactivateBingoButton
        /// act only on the newest button.
        /// </summary>
        public void SetBingoButton(IBingoButtonView buttonView)
        {
            _bingo_btn_ph.AddChild(buttonView);
            _bingoButtonView = buttonView;
        }
        
        /// <summary>
        /// Adds the view under _item_achieved_ph, the same placeholder the preview widget uses.
        /// This view is not stored, so the card keeps no reference to it.
        /// </summary>
        public void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView)
        {
            _item_achieved_ph.AddChild(collectionItemAchievedView);
        }

        /// <summary>
        /// Returns an action that switches card_states to "shadowcard" when enabled is true, or
        /// "shadowcard_dis" otherwise, and then waits. The state changes only when the caller runs
        /// the action, not when this method is called.
        /// </summary>
        public AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem)
        {
            return enabled ? _card_states.ChangeStateAndWait("shadowcard") : _card_states.ChangeStateAndWait("shadowcard_dis");
        }

        /// <summary>
        /// Nesting order: the collection item goes inside the color node first. The scene content
        /// then takes ownership of the color node, which is finally placed under the shadow_card_ph
        /// node.
        /// </summary>
        public void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode)
        {
            colorNode.AddChild(collectionItemView);
            Content.AddOwnership(colorNode);
            UnderDauberPlaceholder.AddChild(colorNode);
        }

        /// <summary>
        /// Parents the widget under _item_achieved_ph and stores it, so
        /// CollectionItemPreviewWidgetView returns it afterwards.
        /// </summary>
        public void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView)
        {
            _item_achieved_ph.AddChild(collectionItemPreviewWidgetView);
            CollectionItemPreviewWidgetView = collectionItemPreviewWidgetView;
        }

        /// <summary>
        /// Builds one CardCellView per item button in numeric order. For example, i = 7 takes
        /// _item_7 and its text_states node, and the result is stored in cellsViews[7].
        /// </summary>
        private ICardCellView[] CreateCellsViews()
        {
            ButtonNode[] buttonNodes =
            {
                _item_0, _item_1, _item_2, _item_3, _item_4, _item_5, _item_6, _item_7, _item_8, _item_9,
                _item_10, _item_11, _item_12, _item_13, _item_14, _item_15, _item_16, _item_17, _item_18, _item_19,
                _item_20, _item_21, _item_22, _item_23, _item_24
            };

            // The array length is capped by CellCount. The loop below runs over
            // buttonNodes.Length, so the two counts must stay equal or the loop will index past
            // the end of the array.
            ICardCellView[] cellsViews = new ICardCellView[Math.Min(CellCount, buttonNodes.Length)];

            for (int i = 0; i < buttonNodes.Length; i++)
            {
                AbstractButtonNode button = buttonNodes[i];
                // The blinker is looked up by id straight from the button and typed as
                // IControlComponentHolder. It does not use the cached intermediate fields.
                var blinker =
                    buttonNodes[i].FindById<IControlComponentHolder>("text_states");
                // Every cell is given the same dauber size, re-measured from _dauber_size on each
                // pass of the loop.
                cellsViews[i] = new CardCellView(button, blinker, _dauber_size.BoundingRect.Size());
            }

            return cellsViews;
        }

        /// <summary>
        /// Sends "dis" to the card_states state machine. Both SetGoodBingo and SetBadBingo end
        /// here.
        /// </summary>
        private void Card_states_Dis()
        {
            _card_states.StateMachine.SendEvent("dis");
        }

        /// <summary>
        /// Sends "dis_b_anim", the event used when a card is frozen.
        /// </summary>
        private void Card_states_DisBAnim()
        {
            _card_states.StateMachine.SendEvent("dis_b_anim");
        }

        /// <summary>
        /// Sends "dis_b_hide", the event used when a freeze is removed.
        /// </summary>
        private void Card_states_DisBHide()
        {
            _card_states.StateMachine.SendEvent("dis_b_hide");
        }

        /// <summary>
        /// Resolves every named node. Each lookup starts from a node assigned in an earlier block,
        /// so the blocks must keep this parent-before-child order.
        /// </summary>
        protected override void InitializeComponents()
        {
            // Size markers and card_states are found directly under the root node.
            _mobile_card_size = _rootNode.FindById<ControlNode>("mobile_card_size");
            _mobile_card_size_four_cards = _rootNode.FindById<ControlNode>("mobile_card_size_four_cards");
            _mobile_card_size_padded = _rootNode.FindById<ControlNode>("mobile_card_size_padded");
            _small_card_size = _rootNode.FindById<ControlNode>("small_card_size");
            _card_states = _rootNode.FindById<ControlNode>("card_states");
            _dauber_size = _rootNode.FindById<ControlNode>("dauber_size");

            // Placeholders are searched from card_states, so these ids only need to be found by a
            // lookup starting from that node.
            _card_bg = _card_states.FindById<ColorCorrectionNode>("card_bg");
            _shadow_card_ph = _card_states.FindById<RenderStatesNode>("shadow_card_ph");
            _dauber_ph = _card_states.FindById<ContainerNode>("dauber_ph");
            _feature_under_num_ph = _card_states.FindById<ContainerNode>("feature_under_num_ph");
            _numbers = _card_states.FindById<RenderStatesNode>("numbers");
            _feature_over_num_ph = _card_states.FindById<ContainerNode>("feature_over_num_ph");
            _bingo_btn_ph = _card_states.FindById<ContainerNode>("bingo_btn_ph");
            _bingo_ph = _card_states.FindById<ContainerNode>("bingo_ph");
            _item_achieved_ph = _card_states.FindById<ContainerNode>("item_achieved_ph");

            // The item buttons are searched from the numbers node, which must already have been
            // assigned in the block above.
            _item_0 = _numbers.FindById<ButtonNode>("item_0");
            _item_5 = _numbers.FindById<ButtonNode>("item_5");
            _item_10 = _numbers.FindById<ButtonNode>("item_10");
            _item_15 = _numbers.FindById<ButtonNode>("item_15");
            _item_20 = _numbers.FindById<ButtonNode>("item_20");
            _item_1 = _numbers.FindById<ButtonNode>("item_1");
            _item_6 = _numbers.FindById<ButtonNode>("item_6");
            _item_11 = _numbers.FindById<ButtonNode>("item_11");
            _item_16 = _numbers.FindById<ButtonNode>("item_16");
            _item_21 = _numbers.FindById<ButtonNode>("item_21");
            _item_2 = _numbers.FindById<ButtonNode>("item_2");
            _item_7 = _numbers.FindById<ButtonNode>("item_7");
            _item_12 = _numbers.FindById<ButtonNode>("item_12");
            _item_17 = _numbers.FindById<ButtonNode>("item_17");
            _item_22 = _numbers.FindById<ButtonNode>("item_22");
            _item_3 = _numbers.FindById<ButtonNode>("item_3");
            _item_8 = _numbers.FindById<ButtonNode>("item_8");
            _item_13 = _numbers.FindById<ButtonNode>("item_13");
            _item_18 = _numbers.FindById<ButtonNode>("item_18");
            _item_23 = _numbers.FindById<ButtonNode>("item_23");
            _item_4 = _numbers.FindById<ButtonNode>("item_4");
            _item_9 = _numbers.FindById<ButtonNode>("item_9");
            _item_14 = _numbers.FindById<ButtonNode>("item_14");
            _item_19 = _numbers.FindById<ButtonNode>("item_19");
            _item_24 = _numbers.FindById<ButtonNode>("item_24");

            // Each button's text_blink_states is found from that button, so the same id can exist
            // once per button without ambiguity.
            _item_0_text_blink_states = _item_0.FindById<ControlNode>("text_blink_states");
            _item_5_text_blink_states = _item_5.FindById<ControlNode>("text_blink_states");
            _item_10_text_blink_states = _item_10.FindById<ControlNode>("text_blink_states");
            _item_15_text_blink_states = _item_15.FindById<ControlNode>("text_blink_states");
            _item_20_text_blink_states = _item_20.FindById<ControlNode>("text_blink_states");
            _item_1_text_blink_states = _item_1.FindById<ControlNode>("text_blink_states");
            _item_6_text_blink_states = _item_6.FindById<ControlNode>("text_blink_states");
            _item_11_text_blink_states = _item_11.FindById<ControlNode>("text_blink_states");
            _item_16_text_blink_states = _item_16.FindById<ControlNode>("text_blink_states");
            _item_21_text_blink_states = _item_21.FindById<ControlNode>("text_blink_states");
            _item_2_text_blink_states = _item_2.FindById<ControlNode>("text_blink_states");
            _item_7_text_blink_states = _item_7.FindById<ControlNode>("text_blink_states");
            _item_12_text_blink_states = _item_12.FindById<ControlNode>("text_blink_states");
            _item_17_text_blink_states = _item_17.FindById<ControlNode>("text_blink_states");
            _item_22_text_blink_states = _item_22.FindById<ControlNode>("text_blink_states");
            _item_3_text_blink_states = _item_3.FindById<ControlNode>("text_blink_states");
            _item_8_text_blink_states = _item_8.FindById<ControlNode>("text_blink_states");
            _item_13_text_blink_states = _item_13.FindById<ControlNode>("text_blink_states");
            _item_18_text_blink_states = _item_18.FindById<ControlNode>("text_blink_states");
            _item_23_text_blink_states = _item_23.FindById<ControlNode>("text_blink_states");
            _item_4_text_blink_states = _item_4.FindById<ControlNode>("text_blink_states");
            _item_9_text_blink_states = _item_9.FindById<ControlNode>("text_blink_states");
            _item_14_text_blink_states = _item_14.FindById<ControlNode>("text_blink_states");
            _item_19_text_blink_states = _item_19.FindById<ControlNode>("text_blink_states");
            _item_24_text_blink_states = _item_24.FindById<ControlNode>("text_blink_states");

            // The item_states node of each button is found from that button's text_blink_states
            // node.
            _item_0_text_blink_states_item_states = _item_0_text_blink_states.FindById<ControlNode>("item_states");
            _item_5_text_blink_states_item_states = _item_5_text_blink_states.FindById<ControlNode>("item_states");
            _item_10_text_blink_states_item_states = _item_10_text_blink_states.FindById<ControlNode>("item_states");
            _item_15_text_blink_states_item_states = _item_15_text_blink_states.FindById<ControlNode>("item_states");
            _item_20_text_blink_states_item_states = _item_20_text_blink_states.FindById<ControlNode>("item_states");
            _item_1_text_blink_states_item_states = _item_1_text_blink_states.FindById<ControlNode>("item_states");
            _item_6_text_blink_states_item_states = _item_6_text_blink_states.FindById<ControlNode>("item_states");
            _item_11_text_blink_states_item_states = _item_11_text_blink_states.FindById<ControlNode>("item_states");
            _item_16_text_blink_states_item_states = _item_16_text_blink_states.FindById<ControlNode>("item_states");
            _item_21_text_blink_states_item_states = _item_21_text_blink_states.FindById<ControlNode>("item_states");
            _item_2_text_blink_states_item_states = _item_2_text_blink_states.FindById<ControlNode>("item_states");
            _item_7_text_blink_states_item_states = _item_7_text_blink_states.FindById<ControlNode>("item_states");
            _item_12_text_blink_states_item_states = _item_12_text_blink_states.FindById<ControlNode>("item_states");
            _item_17_text_blink_states_item_states = _item_17_text_blink_states.FindById<ControlNode>("item_states");
            _item_22_text_blink_states_item_states = _item_22_text_blink_states.FindById<ControlNode>("item_states");
            _item_3_text_blink_states_item_states = _item_3_text_blink_states.FindById<ControlNode>("item_states");
            _item_8_text_blink_states_item_states = _item_8_text_blink_states.FindById<ControlNode>("item_states");
            _item_13_text_blink_states_item_states = _item_13_text_blink_states.FindById<ControlNode>("item_states");
            _item_18_text_blink_states_item_states = _item_18_text_blink_states.FindById<ControlNode>("item_states");
            _item_23_text_blink_states_item_states = _item_23_text_blink_states.FindById<ControlNode>("item_states");
            _item_4_text_blink_states_item_states = _item_4_text_blink_states.FindById<ControlNode>("item_states");
            _item_9_text_blink_states_item_states = _item_9_text_blink_states.FindById<ControlNode>("item_states");
            _item_14_text_blink_states_item_states = _item_14_text_blink_states.FindById<ControlNode>("item_states");
            _item_19_text_blink_states_item_states = _item_19_text_blink_states.FindById<ControlNode>("item_states");
            _item_24_text_blink_states_item_states = _item_24_text_blink_states.FindById<ControlNode>("item_states");

            // The text_states node of each button is found from its item_states node.
            _item_0_text_blink_states_item_states_text_states = _item_0_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_5_text_blink_states_item_states_text_states = _item_5_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_10_text_blink_states_item_states_text_states = _item_10_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_15_text_blink_states_item_states_text_states = _item_15_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_20_text_blink_states_item_states_text_states = _item_20_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_1_text_blink_states_item_states_text_states = _item_1_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_6_text_blink_states_item_states_text_states = _item_6_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_11_text_blink_states_item_states_text_states = _item_11_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_16_text_blink_states_item_states_text_states = _item_16_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_21_text_blink_states_item_states_text_states = _item_21_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_2_text_blink_states_item_states_text_states = _item_2_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_7_text_blink_states_item_states_text_states = _item_7_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_12_text_blink_states_item_states_text_states = _item_12_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_17_text_blink_states_item_states_text_states = _item_17_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_22_text_blink_states_item_states_text_states = _item_22_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_3_text_blink_states_item_states_text_states = _item_3_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_8_text_blink_states_item_states_text_states = _item_8_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_13_text_blink_states_item_states_text_states = _item_13_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_18_text_blink_states_item_states_text_states = _item_18_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_23_text_blink_states_item_states_text_states = _item_23_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_4_text_blink_states_item_states_text_states = _item_4_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_9_text_blink_states_item_states_text_states = _item_9_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_14_text_blink_states_item_states_text_states = _item_14_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_19_text_blink_states_item_states_text_states = _item_19_text_blink_states_item_states.FindById<ControlNode>("text_states");
            _item_24_text_blink_states_item_states_text_states = _item_24_text_blink_states_item_states.FindById<ControlNode>("text_states");

            // The "numbers" text node of each button is found from its text_states node. It shares
            // its id with the _numbers node under card_states but is reached through a different
            // parent.
            _item_0_text_blink_states_item_states_text_states_numbers = _item_0_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_5_text_blink_states_item_states_text_states_numbers = _item_5_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_10_text_blink_states_item_states_text_states_numbers = _item_10_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_15_text_blink_states_item_states_text_states_numbers = _item_15_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_20_text_blink_states_item_states_text_states_numbers = _item_20_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_1_text_blink_states_item_states_text_states_numbers = _item_1_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_6_text_blink_states_item_states_text_states_numbers = _item_6_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_11_text_blink_states_item_states_text_states_numbers = _item_11_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_16_text_blink_states_item_states_text_states_numbers = _item_16_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_21_text_blink_states_item_states_text_states_numbers = _item_21_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_2_text_blink_states_item_states_text_states_numbers = _item_2_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_7_text_blink_states_item_states_text_states_numbers = _item_7_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_12_text_blink_states_item_states_text_states_numbers = _item_12_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_17_text_blink_states_item_states_text_states_numbers = _item_17_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_22_text_blink_states_item_states_text_states_numbers = _item_22_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_3_text_blink_states_item_states_text_states_numbers = _item_3_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_8_text_blink_states_item_states_text_states_numbers = _item_8_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_13_text_blink_states_item_states_text_states_numbers = _item_13_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_18_text_blink_states_item_states_text_states_numbers = _item_18_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_23_text_blink_states_item_states_text_states_numbers = _item_23_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_4_text_blink_states_item_states_text_states_numbers = _item_4_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_9_text_blink_states_item_states_text_states_numbers = _item_9_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_14_text_blink_states_item_states_text_states_numbers = _item_14_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_19_text_blink_states_item_states_text_states_numbers = _item_19_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");
            _item_24_text_blink_states_item_states_text_states_numbers = _item_24_text_blink_states_item_states_text_states.FindById<BitmapTextNode2>("numbers");

            // Called only after every field has been assigned, so anything the base class does
            // here can rely on the lookups above.
            base.InitializeComponents();
        }
    }
}
