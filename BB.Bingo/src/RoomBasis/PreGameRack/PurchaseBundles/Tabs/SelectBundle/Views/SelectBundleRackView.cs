/*
 * Drives a four-slot card bundle rack in the pre-game purchase screen by sending named events to
 * the state machines of scene nodes. InitializeComponents finds those nodes by id, and the
 * constructor groups each slot's nodes and event senders into arrays indexed 0 to 3, so every
 * public method works on a slot index. Call SetDataModel first: it stores the model and wires the
 * button clicks to BundleClicked. InitializeViews then fills the footer, titles, unlock panel and
 * bundle views. SetBundleView places each bundle view in its slot. PlayChooseBundleAnimationAsync
 * picks one slot, hides the rest and flies that bundle view to the pick placeholder. Reset returns
 * cards, sounds, footer and bundle positions to their starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    /// <summary>
    /// Slot-based view of the bundle rack; every per-slot array below is indexed the same way, so
    /// index i always refers to the card node _cards_i and its own buttons, texts and state
    /// machines.
    /// </summary>
    [SceneResource("builtin/bingo/bff", "card_selection#.object")]
    internal class SelectBundleRackView : UiControl, ISelectBundleRackView
    {
        /// <summary>
        /// Length in milliseconds of the move that carries the picked bundle view onto the pick
        /// placeholder in PlayChooseBundleAnimationAsync.
        /// </summary>
        private const int FlyBundleDurationMs = 300;

        /// <summary>
        /// Title format used by GetCardText when a bundle holds exactly one card, giving for
        /// example "1 Card".
        /// </summary>
        private const string CardTextFormat = "{0} Card";
        /// <summary>
        /// Title format used for every other card count, including zero, giving for example "3
        /// Cards" or "0 Cards".
        /// </summary>
        private const string CardsTextFormat = "{0} Cards";

        /// <summary>
        /// Raised from a bundle button click with the slot index, that slot's bundle and its
        /// discount; starting with an empty handler means raising it never needs a null check.
        /// </summary>
        public event Action<int, BundleModel, SelectCardBundleDiscountModel> BundleClicked = (a, b, c) => { };
        /// <summary>
        /// Raised by SetBundleView after a bundle view has been parented into its slot placeholder,
        /// with that view and its slot index.
        /// </summary>
        public event Action<IBundleView, int> BundleReady = (a, b) => { };
        /// <summary>
        /// Raised by FillBundles right after BundleViews is replaced and before each view receives
        /// its data, so subscribers already see the new list.
        /// </summary>
        public event Action AllBundlesReady = () => { };
        /// <summary>
        /// Raised at the end of InitializeViews, after footer, titles, unlock panel and bundle data
        /// have been applied.
        /// </summary>
        public event Action ViewsInitialized = () => { };

        /// <summary>
        /// Per-slot placeholders ("cards_ph") that receive bundle views in SetBundleView; slot i's
        /// view becomes a child of entry i.
        /// </summary>
        private readonly ContainerNode[] _cardsViewHolders;

        /// <summary>
        /// Per-slot senders of the "pick" event, used on the chosen slot at the start of the choose
        /// animation.
        /// </summary>
        private readonly Action[] _cardPickActions;
        /// <summary>
        /// Per-slot async senders of the "hide" event; the choose animation starts these on every
        /// slot except the picked one and awaits them together.
        /// </summary>
        private readonly Func<Task>[] _cardHideActions;
        /// <summary>
        /// Per-slot title text nodes filled by FillBundlesTitles with the card count text.
        /// </summary>
        private readonly BitmapTextNode[] _cardsTitlesTexts;
        /// <summary>
        /// Per-slot senders of the "static" event, run on every card by Reset.
        /// </summary>
        private readonly Action[] _cardsResetStates;
        /// <summary>
        /// Per-slot senders of "off" to the bundle button, run for all slots by HideAllButtons.
        /// </summary>
        private readonly Action[] _bundleBtnHideActions;
        /// <summary>
        /// Per-slot senders of "up" to the bundle button, run for all slots by ShowAllButtons.
        /// </summary>
        private readonly Action[] _bundleBtnShowActions;
        /// <summary>
        /// Per-slot "price_txt" nodes; SetButtonsText writes the new price here.
        /// </summary>
        private readonly BitmapTextNode[] _pricesTexts;
        /// <summary>
        /// Per-slot "old_price_txt" nodes; SetButtonsText writes the old price here.
        /// </summary>
        private readonly BitmapTextNode[] _pricesOldTexts;
        /// <summary>
        /// Per-slot "new_price_txt" nodes; SetButtonsText writes the new price here as well, so
        /// this node and price_txt always hold the same string.
        /// </summary>
        private readonly BitmapTextNode[] _pricesNewTexts;
        /// <summary>
        /// Per-slot senders of the "free" button state, chosen by index in SetFreeRoundButtonState.
        /// </summary>
        private readonly Action[] _freeRoundsActions;
        /// <summary>
        /// Per-slot senders of the "free_label" button state, chosen by index in
        /// SetFreeRoundLabelButtonState.
        /// </summary>
        private readonly Action[] _freeRoundLabelsActions;
        /// <summary>
        /// Per-slot senders of the "sale" button state, chosen by index in SetSaleButtonState.
        /// </summary>
        private readonly Action[] _salesActions;
        /// <summary>
        /// Per-slot senders of the "default" button state, chosen by index in
        /// SetDefaultButtonState.
        /// </summary>
        private readonly Action[] _bundleBtnDefaultActions;
        /// <summary>
        /// Chest sound senders indexed by clamped bundle level minus one; slot 0 is a no-op, so
        /// levels up to 1 play nothing.
        /// </summary>
        private readonly Action[] _chestSounds;
        /// <summary>
        /// Per-slot senders of "enable" to the button container, paired by index with BundleButtons
        /// in EnableButtons.
        /// </summary>
        private readonly Action[] _bundleButtonEnableActions;
        /// <summary>
        /// Per-slot senders of "disable" to the button container, paired by index with
        /// BundleButtons in DisableButtons.
        /// </summary>
        private readonly Action[] _bundleButtonDisableActions;

        //Assets

        public IReadOnlyList<ContainerNode> Cards { get; }
        /// <summary>
        /// The four clickable bundle buttons; SetDataModel subscribes to their Clicked events and
        /// the enable and disable methods set their WidgetState.
        /// </summary>
        public IReadOnlyList<ButtonNode> BundleButtons { get; }
        /// <summary>
        /// Per-slot "sun_ph" containers exposed so callers can attach content to a slot.
        /// </summary>
        public IReadOnlyList<ContainerNode> SunPlaceholders { get; }
        /// <summary>
        /// Glow handling for the bundle buttons, built in the constructor from each slot's glow and
        /// glow animation nodes.
        /// </summary>
        public ISelectBundleRackCardDiscountComponent SelectBundleRackCardDiscount { get; }

        /// <summary>
        /// Cancelled in OnDispose; InitializeDataModel checks it to skip the initial downgrade
        /// animation once the view is disposed.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;
        /// <summary>
        /// Unlock panel created in the constructor, added under requirements_ph and fed the mode's
        /// availability whenever the model changes.
        /// </summary>
        private readonly IUnlockPanelView _unlockPanelView;

        /// <summary>
        /// Scene nodes resolved by id in InitializeComponents; the names follow the node path, so
        /// _cards_0_container_btn_bundle_btn is "bundle_btn" under "container_btn" under "cards_0".
        /// </summary>
        private ControlNode _footer_states;
        private ControlNode _footer_tutorial;
        private ControlNode _cards_0;
        private ControlNode _cards_1;
        private ControlNode _cards_2;
        private ControlNode _cards_3;
        private ControlNode _cards_pick_anim_ph;
        private ControlNode _requirements_ph;
        private ControlNode _chest_sounds;
        private ControlNode _shadowcard_sound;
        private BitmapTextNode _footer_txt;
        private ControlNode _free_round_txt;
        private ContainerNode _cards_0_sun_ph;
        private ContainerNode _cards_1_sun_ph;
        private ContainerNode _cards_2_sun_ph;
        private ContainerNode _cards_3_sun_ph;
        private ControlNode _cards_0_container_btn;
        private ControlNode _cards_1_container_btn;
        private ControlNode _cards_2_container_btn;
        private ControlNode _cards_3_container_btn;
        private ContainerNode _cards_0_bundle_title;
        private ContainerNode _cards_1_bundle_title;
        private ContainerNode _cards_2_bundle_title;
        private ContainerNode _cards_3_bundle_title;
        private ContainerNode _cards_0_cards_ph;
        private ContainerNode _cards_1_cards_ph;
        private ContainerNode _cards_2_cards_ph;
        private ContainerNode _cards_3_cards_ph;
        private ButtonNode _cards_0_container_btn_bundle_btn;
        private ButtonNode _cards_1_container_btn_bundle_btn;
        private ButtonNode _cards_2_container_btn_bundle_btn;
        private ButtonNode _cards_3_container_btn_bundle_btn;
        private BitmapTextNode _cards_0_bundle_title_title_txt;
        private BitmapTextNode _cards_1_bundle_title_title_txt;
        private BitmapTextNode _cards_2_bundle_title_title_txt;
        private BitmapTextNode _cards_3_bundle_title_title_txt;
        private ControlNode _cards_0_container_btn_bundle_btn_btn_states;
        private ControlNode _cards_1_container_btn_bundle_btn_btn_states;
        private ControlNode _cards_2_container_btn_bundle_btn_btn_states;
        private ControlNode _cards_3_container_btn_bundle_btn_btn_states;
        private ControlNode _cards_0_container_btn_bundle_btn_glow_states;
        private ControlNode _cards_1_container_btn_bundle_btn_glow_states;
        private ControlNode _cards_2_container_btn_bundle_btn_glow_states;
        private ControlNode _cards_3_container_btn_bundle_btn_glow_states;
        /// <summary>
        /// Per-slot sound nodes found under each bundle button; like the other node fields they are
        /// set in InitializeComponents.
        /// </summary>
        private SoundNode _cards_0_container_btn_bundle_btn_mc_sfxButtonSound;
        private SoundNode _cards_1_container_btn_bundle_btn_mc_sfxButtonSound;
        private SoundNode _cards_2_container_btn_bundle_btn_mc_sfxButtonSound;
        private SoundNode _cards_3_container_btn_bundle_btn_mc_sfxButtonSound;
        private BitmapTextNode _cards_0_container_btn_bundle_btn_btn_states_price_txt;
        private BitmapTextNode _cards_1_container_btn_bundle_btn_btn_states_price_txt;
        private BitmapTextNode _cards_2_container_btn_bundle_btn_btn_states_price_txt;
        private BitmapTextNode _cards_3_container_btn_bundle_btn_btn_states_price_txt;
        private BitmapTextNode _cards_0_container_btn_bundle_btn_btn_states_old_price_txt;
        private BitmapTextNode _cards_1_container_btn_bundle_btn_btn_states_old_price_txt;
        private BitmapTextNode _cards_2_container_btn_bundle_btn_btn_states_old_price_txt;
        private BitmapTextNode _cards_3_container_btn_bundle_btn_btn_states_old_price_txt;
        private BitmapTextNode _cards_0_container_btn_bundle_btn_btn_states_new_price_txt;
        private BitmapTextNode _cards_1_container_btn_bundle_btn_btn_states_new_price_txt;
        private BitmapTextNode _cards_2_container_btn_bundle_btn_btn_states_new_price_txt;
        private BitmapTextNode _cards_3_container_btn_bundle_btn_btn_states_new_price_txt;
        private MultilineBitmapTextNode _cards_0_container_btn_bundle_btn_btn_states_free_txt;
        private MultilineBitmapTextNode _cards_1_container_btn_bundle_btn_btn_states_free_txt;
        private MultilineBitmapTextNode _cards_2_container_btn_bundle_btn_btn_states_free_txt;
        private MultilineBitmapTextNode _cards_3_container_btn_bundle_btn_btn_states_free_txt;
        private MultilineBitmapTextNode _cards_0_container_btn_bundle_btn_btn_states_free_label;
        private MultilineBitmapTextNode _cards_1_container_btn_bundle_btn_btn_states_free_label;
        private MultilineBitmapTextNode _cards_2_container_btn_bundle_btn_btn_states_free_label;
        private MultilineBitmapTextNode _cards_3_container_btn_bundle_btn_btn_states_free_label;
        private ControlNode _cards_0_container_btn_bundle_btn_glow_states_anim_states;
        private ControlNode _cards_1_container_btn_bundle_btn_glow_states_anim_states;
        private ControlNode _cards_2_container_btn_bundle_btn_glow_states_anim_states;
        private ControlNode _cards_3_container_btn_bundle_btn_glow_states_anim_states;

        /// <summary>
        /// Builds the per-slot arrays from node fields and state senders, then creates the unlock
        /// panel and the glow component. The arrays read the node fields that InitializeComponents
        /// fills, so those lookups must already have run when this body executes, or the arrays
        /// would hold nulls.
        /// </summary>
        public SelectBundleRackView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            // Token source whose cancellation marks the view as disposed; it is never reset, so
            // after OnDispose the initial animation stays skipped.
            _disposeTokenSource = new CancellationTokenSource();

            // Slot order here must match Cards and BundleButtons, because SetBundleView and the
            // choose animation use the same index across them.
            _cardsViewHolders = new[] { _cards_0_cards_ph, _cards_1_cards_ph, _cards_2_cards_ph, _cards_3_cards_ph };

            // Method groups become delegates bound to this instance, so invoking
            // _bundleBtnHideActions[2] sends "off" to slot 2's bundle button.
            _bundleBtnHideActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_Off,
                Cards_1_container_btn_bundle_btn_Off,
                Cards_2_container_btn_bundle_btn_Off,
                Cards_3_container_btn_bundle_btn_Off
            };

            _bundleBtnShowActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_Up,
                Cards_1_container_btn_bundle_btn_Up,
                Cards_2_container_btn_bundle_btn_Up,
                Cards_3_container_btn_bundle_btn_Up
            };

            _bundleBtnDefaultActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_btn_states_Default,
                Cards_1_container_btn_bundle_btn_btn_states_Default,
                Cards_2_container_btn_bundle_btn_btn_states_Default,
                Cards_3_container_btn_bundle_btn_btn_states_Default
            };

            // Node references are copied into the array now; the array keeps pointing at these
            // nodes even if a field were reassigned later.
            _pricesTexts = new[]
            {
                _cards_0_container_btn_bundle_btn_btn_states_price_txt,
                _cards_1_container_btn_bundle_btn_btn_states_price_txt,
                _cards_2_container_btn_bundle_btn_btn_states_price_txt,
                _cards_3_container_btn_bundle_btn_btn_states_price_txt
            };

            _pricesOldTexts = new[]
            {
                _cards_0_container_btn_bundle_btn_btn_states_old_price_txt,
                _cards_1_container_btn_bundle_btn_btn_states_old_price_txt,
                _cards_2_container_btn_bundle_btn_btn_states_old_price_txt,
                _cards_3_container_btn_bundle_btn_btn_states_old_price_txt
            };

            _pricesNewTexts = new[]
            {
                _cards_0_container_btn_bundle_btn_btn_states_new_price_txt,
                _cards_1_container_btn_bundle_btn_btn_states_new_price_txt,
                _cards_2_container_btn_bundle_btn_btn_states_new_price_txt,
                _cards_3_container_btn_bundle_btn_btn_states_new_price_txt
            };

            _freeRoundsActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_btn_states_Free,
                Cards_1_container_btn_bundle_btn_btn_states_Free,
                Cards_2_container_btn_bundle_btn_btn_states_Free,
                Cards_3_container_btn_bundle_btn_btn_states_Free
            };

            _freeRoundLabelsActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_btn_states_FreeLabel,
                Cards_1_container_btn_bundle_btn_btn_states_FreeLabel,
                Cards_2_container_btn_bundle_btn_btn_states_FreeLabel,
                Cards_3_container_btn_bundle_btn_btn_states_FreeLabel
            };

            _salesActions = new Action[]
            {
                Cards_0_container_btn_bundle_btn_btn_states_Sale,
                Cards_1_container_btn_bundle_btn_btn_states_Sale,
                Cards_2_container_btn_bundle_btn_btn_states_Sale,
                Cards_3_container_btn_bundle_btn_btn_states_Sale
            };

            _cardsResetStates = new Action[]
            {
                Cards_0_Static,
                Cards_1_Static,
                Cards_2_Static,
                Cards_3_Static
            };

            _cardsTitlesTexts = new[]
            {
                _cards_0_bundle_title_title_txt,
                _cards_1_bundle_title_title_txt,
                _cards_2_bundle_title_title_txt,
                _cards_3_bundle_title_title_txt
            };

            // Card roots exposed as ContainerNode; the choose animation changes their DrawOrder by
            // slot index.
            Cards = new ContainerNode[]
            {
                _cards_0,
                _cards_1,
                _cards_2,
                _cards_3
            };

            _cardPickActions = new Action[]
            {
                Cards_0_Pick,
                Cards_1_Pick,
                Cards_2_Pick,
                Cards_3_Pick
            };

            _cardHideActions = new Func<Task>[]
            {
                Cards_0_Hide_Async,
                Cards_1_Hide_Async,
                Cards_2_Hide_Async,
                Cards_3_Hide_Async
            };

            // The first entry does nothing on purpose for PlayChooseBundleAnimationAsync's
            // counterpart PlayChestSound: level 0 or 1 maps to index 0 and plays no chest sound,
            // level 2 plays chest_1, and level 4 or above plays chest_3.
            _chestSounds = new Action[]
            {
                () => { },
                Chest_sounds_Chest1,
                Chest_sounds_Chest2,
                Chest_sounds_Chest3
            };

            BundleButtons = new[]
            {
                _cards_0_container_btn_bundle_btn,
                _cards_1_container_btn_bundle_btn,
                _cards_2_container_btn_bundle_btn,
                _cards_3_container_btn_bundle_btn
            };

            _bundleButtonEnableActions = new Action[]
            {
                Cards_0_container_btn_Enable,
                Cards_1_container_btn_Enable,
                Cards_2_container_btn_Enable,
                Cards_3_container_btn_Enable
            };

            SunPlaceholders = new[]
            {
                _cards_0_sun_ph,
                _cards_1_sun_ph,
                _cards_2_sun_ph,
                _cards_3_sun_ph
            };

            _bundleButtonDisableActions = new Action[]
            {
                Cards_0_container_btn_Disable,
                Cards_1_container_btn_Disable,
                Cards_2_container_btn_Disable,
                Cards_3_container_btn_Disable
            };

            // The panel is created through the factory and parented under requirements_ph, so it
            // draws wherever that placeholder sits in the scene.
            _unlockPanelView = uiFactory.Create<IUnlockPanelView>(true);
            _requirements_ph.AddChild(_unlockPanelView);

            // Glow animation nodes in slot order, handed to the discount component together with
            // the glow nodes below; both arrays must keep the same order.
            var bundleGlowAnimStatesControls = new[]
            {
                _cards_0_container_btn_bundle_btn_glow_states_anim_states,
                _cards_1_container_btn_bundle_btn_glow_states_anim_states,
                _cards_2_container_btn_bundle_btn_glow_states_anim_states,
                _cards_3_container_btn_bundle_btn_glow_states_anim_states
            };

            var bundleGlowControls = new[]
            {
                _cards_0_container_btn_bundle_btn_glow_states,
                _cards_1_container_btn_bundle_btn_glow_states,
                _cards_2_container_btn_bundle_btn_glow_states,
                _cards_3_container_btn_bundle_btn_glow_states
            };

            // The component receives the glow node arrays directly, so it changes the same nodes
            // this view found.
            SelectBundleRackCardDiscount =
                new SelectBundleRackCardDiscountComponent(bundleGlowAnimStatesControls, bundleGlowControls);
        }

        /// <summary>
        /// Only cancels the token; nodes, handlers and bundle views are left as they are.
        /// </summary>
        protected override void OnDispose()
        {
            _disposeTokenSource.Cancel();
        }

        /// <summary>
        /// Plays the pick sequence for one slot. The chosen card is raised to the top draw order
        /// and sent "pick", the footer and tutorial are hidden, and every other card's hide is
        /// awaited together. If that slot has a bundle view and the token is not cancelled, the
        /// view's pick animation and a 300 ms fly to _cards_pick_anim_ph run in parallel. The draw
        /// order is restored at the end. The token is checked only after the hides finish; it is
        /// not passed to them.
        /// </summary>
        public async Task PlayChooseBundleAnimationAsync(int bundleIndex, CancellationToken cancellationToken)
        {
            // Saved so the card returns to its normal place in the draw order after the animation.
            var prevSortOrder = Cards[bundleIndex].DrawOrder;
            // int.MaxValue puts the picked card above the other slots and the pick placeholder
            // while it animates.
            Cards[bundleIndex].DrawOrder = int.MaxValue;
            _cardPickActions[bundleIndex].Invoke();
            Footer_states_Hide();
            // Uses the state check in HideFooterTutorial instead of sending "hide" directly.
            HideFooterTutorial();

            // Capacity is one less than the slot count because the picked slot is skipped; with
            // four slots this holds three tasks.
            var rest = new List<Task>(_cardHideActions.Length - 1);
            for (var i = 0; i < _cardHideActions.Length; i++)
            {
                if (i != bundleIndex)
                {
                    rest.Add(_cardHideActions[i].Invoke());
                }
            }

            // The hides run at the same time; the method continues only once all three have
            // finished.
            await Task.WhenAll(rest);

            // BundleViews must already be set by FillBundles; a null entry for this slot skips the
            // fly and pick animations but still restores the draw order.
            var bundleView = BundleViews[bundleIndex];
            if (bundleView != null && !cancellationToken.IsCancellationRequested)
            {
                // The fly is an interval move action driven by the content's frame pulse and
                // stopped by the token, while the bundle view plays its own pick animation at the
                // same time.
                await Task.WhenAll(bundleView.StartPickAnimationAsync(),
                    ActionUtils.StartActionAsync(FlyCardsAction(bundleView), Content.GetFramePulse(), cancellationToken));
            }

            // Reached only when the awaits above complete; the card then draws at its saved order
            // again.
            Cards[bundleIndex].DrawOrder = prevSortOrder;
        }

        /// <summary>
        /// Set only through SetDataModel; the click handlers and the sound methods read it when
        /// they run, not when they are subscribed.
        /// </summary>
        public SelectCardDataModel DataModel { get; private set; }
        /// <summary>
        /// Taken from DataModel.BundlesDiscounts in SetDataModel; the click handler reads
        /// BundleDiscounts[i] from whatever value it holds at click time.
        /// </summary>
        public SelectCardBundleDiscountsModel DiscountModel { get; set; }
        /// <summary>
        /// Replaced as a whole by FillBundles; the list may contain nulls, which Reset skips.
        /// </summary>
        public IReadOnlyList<IBundleView> BundleViews { get; private set; }

        /// <summary>
        /// Stores the model and its discounts. Click handlers are attached only when both models
        /// are still null, which is normally the first call, so later calls do not add duplicate
        /// handlers. Because each handler reads DataModel and DiscountModel when clicked, a later
        /// call changes what clicks report without re-subscribing.
        /// </summary>
        public void SetDataModel(SelectCardDataModel selectCardDataModel)
        {
            // Must be computed before the assignments below, which make both models non-null.
            var isEmptyModels = DataModel == null && DiscountModel == null;

            DataModel = selectCardDataModel;
            DiscountModel = DataModel.BundlesDiscounts;

            if (isEmptyModels)
            {
                for (var index = 0; index < BundleButtons.Count; index++)
                {
                    // Copies the loop index so each handler keeps its own slot number; capturing
                    // index itself would make every handler see the final value 4.
                    var i = index;
                    // A click on slot 1 raises BundleClicked(1, DataModel.Mode.Bundles[1],
                    // DiscountModel.BundleDiscounts[1]), so both arrays need an entry for every
                    // button slot.
                    BundleButtons[index].Clicked += () =>
                        BundleClicked(i, DataModel.Mode.Bundles[i], DiscountModel.BundleDiscounts[i]);
                }
            }
        }

        /// <summary>
        /// Needs DataModel from an earlier SetDataModel call. bundlesViews and chestViews are used
        /// only when isModeChanged is true; ViewsInitialized is raised in both cases.
        /// </summary>
        public void InitializeViews(bool isModeChanged, IBundleView[] bundlesViews, IContentView[] chestViews)
        {
            InitializeDataModel(DataModel, isModeChanged, bundlesViews, chestViews);
            ViewsInitialized();
        }

        /// <summary>
        /// Starts the upgrade animation on every bundle view, then plays the shadow card sound when
        /// any bundle shows shadow cards and a chest sound chosen from the first bundle's level.
        /// BundleViews must be set and contain no nulls here.
        /// </summary>
        public void ShowUpgradeAnimation()
        {
            foreach (var view in BundleViews)
            {
                view.StartUpgradeAnimation();
            }

            PlayShadowCardSound();
            PlayChestSound();
        }

        /// <summary>
        /// Starts the downgrade animation on every bundle view; unlike Reset it does not skip null
        /// entries.
        /// </summary>
        public void ShowDowngradeAnimation()
        {
            foreach (var view in BundleViews)
            {
                view.StartDowngradeAnimation();
            }
        }

        /// <summary>
        /// For each slot, enables the button's input and sends "enable" to its container so the
        /// visual state matches.
        /// </summary>
        public void EnableButtons()
        {
            // BundleButtons and _bundleButtonEnableActions both have four entries in slot order,
            // so the same index addresses one slot in each.
            for (var i = 0; i < BundleButtons.Count; i++)
            {
                BundleButtons[i].WidgetState = WidgetState.Enabled;
                _bundleButtonEnableActions[i].Invoke();
            }
        }

        /// <summary>
        /// Mirror of EnableButtons: input is disabled and the container receives "disable" for
        /// every slot.
        /// </summary>
        public void DisableButtons()
        {
            for (var i = 0; i < BundleButtons.Count; i++)
            {
                BundleButtons[i].WidgetState = WidgetState.Disabled;
                _bundleButtonDisableActions[i].Invoke();
            }
        }

        /// <summary>
        /// Sends "default" to the button state machine of one slot; an index outside 0 to 3 throws
        /// from the array access.
        /// </summary>
        public void SetDefaultButtonState(int buttonIndex)
        {
            _bundleBtnDefaultActions[buttonIndex]();
        }

        public void SetFreeRoundButtonState(int buttonIndex)
        {
            _freeRoundsActions[buttonIndex]();
        }

        public void SetFreeRoundLabelButtonState(int buttonIndex)
        {
            _freeRoundLabelsActions[buttonIndex]();
        }

        public void SetSaleButtonState(int buttonIndex)
        {
            _salesActions[buttonIndex]();
        }

        /// <summary>
        /// Writes one slot's prices: the old price into old_price_txt and the new price into both
        /// price_txt and new_price_txt, so whichever of those nodes the current button state shows
        /// holds the current price.
        /// </summary>
        public void SetButtonsText(string oldPrice, string newPrice, int buttonIndex)
        {
            _pricesOldTexts[buttonIndex].SetText(oldPrice);
            _pricesTexts[buttonIndex].SetText(newPrice);
            _pricesNewTexts[buttonIndex].SetText(newPrice);
        }

        /// <summary>
        /// Sends "off" to all four bundle buttons.
        /// </summary>
        public void HideAllButtons()
        {
            _bundleBtnHideActions.ForEach(action => action());
        }

        /// <summary>
        /// Sends "up" to all four bundle buttons.
        /// </summary>
        public void ShowAllButtons()
        {
            _bundleBtnShowActions.ForEach(action => action());
        }

        /// <summary>
        /// Stops both sound controllers, returns the footer to "default", sends "static" to every
        /// card, and resets each bundle view that exists. Calling it before FillBundles is allowed
        /// because a null BundleViews is skipped.
        /// </summary>
        public void Reset()
        {
            Shadowcard_sound_Off();
            Chest_sounds_Off();
            Footer_states_Default();
            
            foreach (var action in _cardsResetStates)
            {
                action();
            }

            if (BundleViews != null)
            {
                foreach (var view in BundleViews)
                {
                    if (view != null)
                    {
                        // Moves the bundle view's content back to the origin inside its
                        // placeholder, which undoes the fly move done by
                        // PlayChooseBundleAnimationAsync.
                        ResetBundle(view);
                    }
                }
            }
        }

        /// <summary>
        /// Parents the view into slot bundleIndex's "cards_ph" placeholder and then raises
        /// BundleReady, so subscribers see it already attached.
        /// </summary>
        public void SetBundleView(IBundleView bundleView, int bundleIndex)
        {
            _cardsViewHolders[bundleIndex].AddChild(bundleView);
            BundleReady(bundleView, bundleIndex);
        }

        /// <summary>
        /// Calls the view's own Reset and zeroes the position of its content. The cast requires
        /// every IBundleView passed here to also implement IContentView.
        /// </summary>
        private static void ResetBundle(IBundleView bundle)
        {
            bundle.Reset();
            ((IContentView)bundle).Content.TransformModel.Position = Vector2D.Zero;
        }

        /// <summary>
        /// Picks the singular format only for exactly one: 1 gives "1 Card", 2 gives "2 Cards", and
        /// 0 gives "0 Cards".
        /// </summary>
        private static string GetCardText(int cardCount)
        {
            return cardCount == 1
                ? string.Format(CardTextFormat, cardCount)
                : string.Format(CardsTextFormat, cardCount);
        }

        /// <summary>
        /// The footer is always refreshed. Titles, unlock panel and bundle views change only when
        /// the model changed. The downgrade animation runs when the model asks for an initial
        /// animation and the view is not disposed; it uses BundleViews, so some earlier call must
        /// have filled them.
        /// </summary>
        private void InitializeDataModel(SelectCardDataModel model, bool isModelChanged,
            IBundleView[] bundlesViews, IContentView[] chestViews)
        {
            FillFooter(model);

            if (isModelChanged)
            {
                FillBundlesTitles(model.Mode.Bundles);
                _unlockPanelView.SetUnlockPanel(model.Mode.Availability);
                FillBundles(model.Mode.Bundles, bundlesViews, chestViews);
            }

            if (model.WithInitialAnimation && !_disposeTokenSource.IsCancellationRequested)
            {
                ShowDowngradeAnimation();
            }
        }

        /// <summary>
        /// The tutorial footer is shown only in a super boost round; otherwise it is hidden through
        /// HideFooterTutorial.
        /// </summary>
        private void FillFooter(SelectCardDataModel model)
        {
            if (model.IsSuperBoostRound)
            {
                Footer_tutorial_Show();
            }
            else
            {
                HideFooterTutorial();
            }
        }

        /// <summary>
        /// Sends "hide" only when none of the tutorial's active states has id "default"; when it is
        /// already in "default", "default" is sent again instead. An empty set of active states
        /// counts as not default, so "hide" is sent.
        /// </summary>
        private void HideFooterTutorial()
        {
            if (_footer_tutorial.StateMachine.GetActiveStates().All(s => s.Id != "default"))
            {
                Footer_tutorial_Hide();
            }
            else
            {
                Footer_tutorial_Default();
            }
        }

        /// <summary>
        /// Zip stops at the shorter sequence, so with only two bundles slots 2 and 3 keep their
        /// previous titles, and bundles beyond four are ignored.
        /// </summary>
        private void FillBundlesTitles(BundleModel[] bundles)
        {
            _cardsTitlesTexts.Zip(bundles, (node, bundle) => (node, bundle))
                .ForEach(zip => zip.node.SetText(GetCardText(zip.bundle.CardAmount)));
        }

        /// <summary>
        /// Replaces BundleViews and raises AllBundlesReady before giving each view its bundle and
        /// chest view by index, so subscribers run before the views get their data. bundles and
        /// chestViews must have at least as many entries as bundlesViews.
        /// </summary>
        private void FillBundles(BundleModel[] bundles, IBundleView[] bundlesViews, IContentView[] chestViews)
        {
            BundleViews = bundlesViews;
            AllBundlesReady();
            BundleViews.ForEach((bundleViews, index) =>
                bundleViews.SetDataModel(bundles[index], chestViews[index]));
        }

        /// <summary>
        /// Reads only the first bundle's level. For example level 3 gives Math.Max(1, 3) = 3,
        /// Math.Min(3, 4) = 3, and index 2 plays chest_2.
        /// </summary>
        private void PlayChestSound()
        {
            var upgradedBundle = DataModel.Mode.Bundles[0];

            // The clamp keeps the index between 0 and 3 for any level, including negative or very
            // large ones.
            _chestSounds[Math.Min(Math.Max(1, upgradedBundle.Level), _chestSounds.Length) - 1]();
        }

        /// <summary>
        /// Plays once if at least one bundle has shadow cards visible; nothing is sent otherwise.
        /// </summary>
        private void PlayShadowCardSound()
        {
            if (DataModel.Mode.Bundles.Any(b => b.IsShadowCardsVisible))
            {
                Shadowcard_sound_Play();
            }
        }

        /// <summary>
        /// Builds a move from the view's content to the pick placeholder lasting
        /// FlyBundleDurationMs; the caller runs it and decides when it stops.
        /// </summary>
        private AbstractIntervalAction FlyCardsAction(IBundleView view)
        {
            var moveAction = ActionHelpers.GetMoveAction(
                view.Content, _cards_pick_anim_ph, FlyBundleDurationMs);
            return moveAction;
        }

        /// <summary>
        /// Each helper below sends one named event to one node's state machine. The plain form
        /// sends it directly, and the _Async form goes through SendEventAsync and returns its task
        /// for awaiting.
        /// </summary>
        private void Footer_states_Default() => _footer_states.StateMachine.SendEvent("default");
        private Task Footer_states_Default_Async() => SendEventAsync(_footer_states, "default");
        private void Footer_states_Hide() => _footer_states.StateMachine.SendEvent("hide");
        private Task Footer_states_Hide_Async() => SendEventAsync(_footer_states, "hide");

        /// <summary>
        /// Footer tutorial events; HideFooterTutorial chooses between "hide" and "default" from the
        /// tutorial's current state.
        /// </summary>
        private void Footer_tutorial_Default() => _footer_tutorial.StateMachine.SendEvent("default");
        private Task Footer_tutorial_Default_Async() => SendEventAsync(_footer_tutorial, "default");
        private void Footer_tutorial_Show() => _footer_tutorial.StateMachine.SendEvent("show");
        private Task Footer_tutorial_Show_Async() => SendEventAsync(_footer_tutorial, "show");
        private void Footer_tutorial_Static() => _footer_tutorial.StateMachine.SendEvent("static");
        private Task Footer_tutorial_Static_Async() => SendEventAsync(_footer_tutorial, "static");
        private void Footer_tutorial_Hide() => _footer_tutorial.StateMachine.SendEvent("hide");
        private Task Footer_tutorial_Hide_Async() => SendEventAsync(_footer_tutorial, "hide");

        /// <summary>
        /// Free round text events on the node found under footer_tutorial.
        /// </summary>
        private void Free_round_txt_Default() => _free_round_txt.StateMachine.SendEvent("default");
        private Task Free_round_txt_Default_Async() => SendEventAsync(_free_round_txt, "default");
        private void Free_round_txt_Mode5() => _free_round_txt.StateMachine.SendEvent("mode_5");
        private Task Free_round_txt_Mode5_Async() => SendEventAsync(_free_round_txt, "mode_5");

        /// <summary>
        /// Slot 0 card events: "static" is used by Reset, "pick" and the async "hide" by the choose
        /// animation.
        /// </summary>
        private void Cards_0_Static() => _cards_0.StateMachine.SendEvent("static");
        private Task Cards_0_Static_Async() => SendEventAsync(_cards_0, "static");
        private void Cards_0_Hide() => _cards_0.StateMachine.SendEvent("hide");
        private Task Cards_0_Hide_Async() => SendEventAsync(_cards_0, "hide");
        private void Cards_0_Pick() => _cards_0.StateMachine.SendEvent("pick");
        private Task Cards_0_Pick_Async() => SendEventAsync(_cards_0, "pick");
        private void Cards_0_Locked() => _cards_0.StateMachine.SendEvent("locked");
        private Task Cards_0_Locked_Async() => SendEventAsync(_cards_0, "locked");
        private void Cards_0_Empty() => _cards_0.StateMachine.SendEvent("empty");
        private Task Cards_0_Empty_Async() => SendEventAsync(_cards_0, "empty");
        /// <summary>
        /// Slot 0 container events used by EnableButtons and DisableButtons.
        /// </summary>
        private void Cards_0_container_btn_Enable() => _cards_0_container_btn.StateMachine.SendEvent("enable");
        private Task Cards_0_container_btn_Enable_Async() => SendEventAsync(_cards_0_container_btn, "enable");
        private void Cards_0_container_btn_Disable() => _cards_0_container_btn.StateMachine.SendEvent("disable");
        private Task Cards_0_container_btn_Disable_Async() => SendEventAsync(_cards_0_container_btn, "disable");
        /// <summary>
        /// Slot 0 bundle button events; "off" and "up" are used by HideAllButtons and
        /// ShowAllButtons.
        /// </summary>
        private void Cards_0_container_btn_bundle_btn_Off() => _cards_0_container_btn_bundle_btn.StateMachine.SendEvent("off");
        private Task Cards_0_container_btn_bundle_btn_Off_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn, "off");
        private void Cards_0_container_btn_bundle_btn_Up() => _cards_0_container_btn_bundle_btn.StateMachine.SendEvent("up");
        private Task Cards_0_container_btn_bundle_btn_Up_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn, "up");
        private void Cards_0_container_btn_bundle_btn_Locked() => _cards_0_container_btn_bundle_btn.StateMachine.SendEvent("locked");
        private Task Cards_0_container_btn_bundle_btn_Locked_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn, "locked");
        /// <summary>
        /// Slot 0 button state events behind the Set*ButtonState methods.
        /// </summary>
        private void Cards_0_container_btn_bundle_btn_btn_states_Default() => _cards_0_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("default");
        private Task Cards_0_container_btn_bundle_btn_btn_states_Default_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_btn_states, "default");
        private void Cards_0_container_btn_bundle_btn_btn_states_Sale() => _cards_0_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("sale");
        private Task Cards_0_container_btn_bundle_btn_btn_states_Sale_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_btn_states, "sale");
        private void Cards_0_container_btn_bundle_btn_btn_states_Free() => _cards_0_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free");
        private Task Cards_0_container_btn_bundle_btn_btn_states_Free_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_btn_states, "free");
        private void Cards_0_container_btn_bundle_btn_btn_states_FreeLabel() => _cards_0_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free_label");
        private Task Cards_0_container_btn_bundle_btn_btn_states_FreeLabel_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_btn_states, "free_label");
        /// <summary>
        /// Slot 0 glow and glow animation events on the nodes also handed to the discount
        /// component.
        /// </summary>
        private void Cards_0_container_btn_bundle_btn_glow_states_Hide() => _cards_0_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("hide");
        private Task Cards_0_container_btn_bundle_btn_glow_states_Hide_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_glow_states, "hide");
        private void Cards_0_container_btn_bundle_btn_glow_states_Show() => _cards_0_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("show");
        private Task Cards_0_container_btn_bundle_btn_glow_states_Show_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_glow_states, "show");
        private void Cards_0_container_btn_bundle_btn_glow_states_anim_states_Off() => _cards_0_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("off");
        private Task Cards_0_container_btn_bundle_btn_glow_states_anim_states_Off_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_glow_states_anim_states, "off");
        private void Cards_0_container_btn_bundle_btn_glow_states_anim_states_On() => _cards_0_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("on");
        private Task Cards_0_container_btn_bundle_btn_glow_states_anim_states_On_Async() => SendEventAsync(_cards_0_container_btn_bundle_btn_glow_states_anim_states, "on");

        /// <summary>
        /// Slot 1 counterparts of the slot 0 helpers, on slot 1's nodes and with the same event
        /// names.
        /// </summary>
        private void Cards_1_Static() => _cards_1.StateMachine.SendEvent("static");
        private Task Cards_1_Static_Async() => SendEventAsync(_cards_1, "static");
        private void Cards_1_Hide() => _cards_1.StateMachine.SendEvent("hide");
        private Task Cards_1_Hide_Async() => SendEventAsync(_cards_1, "hide");
        private void Cards_1_Pick() => _cards_1.StateMachine.SendEvent("pick");
        private Task Cards_1_Pick_Async() => SendEventAsync(_cards_1, "pick");
        private void Cards_1_Locked() => _cards_1.StateMachine.SendEvent("locked");
        private Task Cards_1_Locked_Async() => SendEventAsync(_cards_1, "locked");
        private void Cards_1_Empty() => _cards_1.StateMachine.SendEvent("empty");
        private Task Cards_1_Empty_Async() => SendEventAsync(_cards_1, "empty");
        private void Cards_1_container_btn_Enable() => _cards_1_container_btn.StateMachine.SendEvent("enable");
        private Task Cards_1_container_btn_Enable_Async() => SendEventAsync(_cards_1_container_btn, "enable");
        private void Cards_1_container_btn_Disable() => _cards_1_container_btn.StateMachine.SendEvent("disable");
        private Task Cards_1_container_btn_Disable_Async() => SendEventAsync(_cards_1_container_btn, "disable");
        private void Cards_1_container_btn_bundle_btn_Off() => _cards_1_container_btn_bundle_btn.StateMachine.SendEvent("off");
        private Task Cards_1_container_btn_bundle_btn_Off_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn, "off");
        private void Cards_1_container_btn_bundle_btn_Up() => _cards_1_container_btn_bundle_btn.StateMachine.SendEvent("up");
        private Task Cards_1_container_btn_bundle_btn_Up_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn, "up");
        private void Cards_1_container_btn_bundle_btn_Locked() => _cards_1_container_btn_bundle_btn.StateMachine.SendEvent("locked");
        private Task Cards_1_container_btn_bundle_btn_Locked_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn, "locked");
        private void Cards_1_container_btn_bundle_btn_btn_states_Default() => _cards_1_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("default");
        private Task Cards_1_container_btn_bundle_btn_btn_states_Default_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_btn_states, "default");
        private void Cards_1_container_btn_bundle_btn_btn_states_Sale() => _cards_1_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("sale");
        private Task Cards_1_container_btn_bundle_btn_btn_states_Sale_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_btn_states, "sale");
        private void Cards_1_container_btn_bundle_btn_btn_states_Free() => _cards_1_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free");
        private Task Cards_1_container_btn_bundle_btn_btn_states_Free_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_btn_states, "free");
        private void Cards_1_container_btn_bundle_btn_btn_states_FreeLabel() => _cards_1_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free_label");
        private Task Cards_1_container_btn_bundle_btn_btn_states_FreeLabel_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_btn_states, "free_label");
        private void Cards_1_container_btn_bundle_btn_glow_states_Hide() => _cards_1_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("hide");
        private Task Cards_1_container_btn_bundle_btn_glow_states_Hide_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_glow_states, "hide");
        private void Cards_1_container_btn_bundle_btn_glow_states_Show() => _cards_1_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("show");
        private Task Cards_1_container_btn_bundle_btn_glow_states_Show_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_glow_states, "show");
        private void Cards_1_container_btn_bundle_btn_glow_states_anim_states_Off() => _cards_1_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("off");
        private Task Cards_1_container_btn_bundle_btn_glow_states_anim_states_Off_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_glow_states_anim_states, "off");
        private void Cards_1_container_btn_bundle_btn_glow_states_anim_states_On() => _cards_1_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("on");
        private Task Cards_1_container_btn_bundle_btn_glow_states_anim_states_On_Async() => SendEventAsync(_cards_1_container_btn_bundle_btn_glow_states_anim_states, "on");

        /// <summary>
        /// Slot 2 counterparts of the slot 0 helpers, on slot 2's nodes and with the same event
        /// names.
        /// </summary>
        private void Cards_2_Static() => _cards_2.StateMachine.SendEvent("static");
        private Task Cards_2_Static_Async() => SendEventAsync(_cards_2, "static");
        private void Cards_2_Hide() => _cards_2.StateMachine.SendEvent("hide");
        private Task Cards_2_Hide_Async() => SendEventAsync(_cards_2, "hide");
        private void Cards_2_Pick() => _cards_2.StateMachine.SendEvent("pick");
        private Task Cards_2_Pick_Async() => SendEventAsync(_cards_2, "pick");
        private void Cards_2_Locked() => _cards_2.StateMachine.SendEvent("locked");
        private Task Cards_2_Locked_Async() => SendEventAsync(_cards_2, "locked");
        private void Cards_2_Empty() => _cards_2.StateMachine.SendEvent("empty");
        private Task Cards_2_Empty_Async() => SendEventAsync(_cards_2, "empty");
        private void Cards_2_container_btn_Enable() => _cards_2_container_btn.StateMachine.SendEvent("enable");
        private Task Cards_2_container_btn_Enable_Async() => SendEventAsync(_cards_2_container_btn, "enable");
        private void Cards_2_container_btn_Disable() => _cards_2_container_btn.StateMachine.SendEvent("disable");
        private Task Cards_2_container_btn_Disable_Async() => SendEventAsync(_cards_2_container_btn, "disable");
        private void Cards_2_container_btn_bundle_btn_Off() => _cards_2_container_btn_bundle_btn.StateMachine.SendEvent("off");
        private Task Cards_2_container_btn_bundle_btn_Off_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn, "off");
        private void Cards_2_container_btn_bundle_btn_Up() => _cards_2_container_btn_bundle_btn.StateMachine.SendEvent("up");
        private Task Cards_2_container_btn_bundle_btn_Up_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn, "up");
        private void Cards_2_container_btn_bundle_btn_Locked() => _cards_2_container_btn_bundle_btn.StateMachine.SendEvent("locked");
        private Task Cards_2_container_btn_bundle_btn_Locked_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn, "locked");
        private void Cards_2_container_btn_bundle_btn_btn_states_Default() => _cards_2_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("default");
        private Task Cards_2_container_btn_bundle_btn_btn_states_Default_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_btn_states, "default");
        private void Cards_2_container_btn_bundle_btn_btn_states_Sale() => _cards_2_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("sale");
        private Task Cards_2_container_btn_bundle_btn_btn_states_Sale_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_btn_states, "sale");
        private void Cards_2_container_btn_bundle_btn_btn_states_Free() => _cards_2_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free");
        private Task Cards_2_container_btn_bundle_btn_btn_states_Free_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_btn_states, "free");
        private void Cards_2_container_btn_bundle_btn_btn_states_FreeLabel() => _cards_2_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free_label");
        private Task Cards_2_container_btn_bundle_btn_btn_states_FreeLabel_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_btn_states, "free_label");
        private void Cards_2_container_btn_bundle_btn_glow_states_Hide() => _cards_2_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("hide");
        private Task Cards_2_container_btn_bundle_btn_glow_states_Hide_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_glow_states, "hide");
        private void Cards_2_container_btn_bundle_btn_glow_states_Show() => _cards_2_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("show");
        private Task Cards_2_container_btn_bundle_btn_glow_states_Show_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_glow_states, "show");
        private void Cards_2_container_btn_bundle_btn_glow_states_anim_states_Off() => _cards_2_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("off");
        private Task Cards_2_container_btn_bundle_btn_glow_states_anim_states_Off_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_glow_states_anim_states, "off");
        private void Cards_2_container_btn_bundle_btn_glow_states_anim_states_On() => _cards_2_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("on");
        private Task Cards_2_container_btn_bundle_btn_glow_states_anim_states_On_Async() => SendEventAsync(_cards_2_container_btn_bundle_btn_glow_states_anim_states, "on");

        /// <summary>
        /// Slot 3 counterparts of the slot 0 helpers, on slot 3's nodes and with the same event
        /// names.
        /// </summary>
        private void Cards_3_Static() => _cards_3.StateMachine.SendEvent("static");
        private Task Cards_3_Static_Async() => SendEventAsync(_cards_3, "static");
        private void Cards_3_Hide() => _cards_3.StateMachine.SendEvent("hide");
        private Task Cards_3_Hide_Async() => SendEventAsync(_cards_3, "hide");
        private void Cards_3_Pick() => _cards_3.StateMachine.SendEvent("pick");
        private Task Cards_3_Pick_Async() => SendEventAsync(_cards_3, "pick");
        private void Cards_3_Locked() => _cards_3.StateMachine.SendEvent("locked");
        private Task Cards_3_Locked_Async() => SendEventAsync(_cards_3, "locked");
        private void Cards_3_Empty() => _cards_3.StateMachine.SendEvent("empty");
        private Task Cards_3_Empty_Async() => SendEventAsync(_cards_3, "empty");
        private void Cards_3_container_btn_Enable() => _cards_3_container_btn.StateMachine.SendEvent("enable");
        private Task Cards_3_container_btn_Enable_Async() => SendEventAsync(_cards_3_container_btn, "enable");
        private void Cards_3_container_btn_Disable() => _cards_3_container_btn.StateMachine.SendEvent("disable");
        private Task Cards_3_container_btn_Disable_Async() => SendEventAsync(_cards_3_container_btn, "disable");
        private void Cards_3_container_btn_bundle_btn_Off() => _cards_3_container_btn_bundle_btn.StateMachine.SendEvent("off");
        private Task Cards_3_container_btn_bundle_btn_Off_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn, "off");
        private void Cards_3_container_btn_bundle_btn_Up() => _cards_3_container_btn_bundle_btn.StateMachine.SendEvent("up");
        private Task Cards_3_container_btn_bundle_btn_Up_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn, "up");
        private void Cards_3_container_btn_bundle_btn_Locked() => _cards_3_container_btn_bundle_btn.StateMachine.SendEvent("locked");
        private Task Cards_3_container_btn_bundle_btn_Locked_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn, "locked");
        private void Cards_3_container_btn_bundle_btn_btn_states_Default() => _cards_3_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("default");
        private Task Cards_3_container_btn_bundle_btn_btn_states_Default_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_btn_states, "default");
        private void Cards_3_container_btn_bundle_btn_btn_states_Sale() => _cards_3_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("sale");
        private Task Cards_3_container_btn_bundle_btn_btn_states_Sale_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_btn_states, "sale");
        private void Cards_3_container_btn_bundle_btn_btn_states_Free() => _cards_3_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free");
        private Task Cards_3_container_btn_bundle_btn_btn_states_Free_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_btn_states, "free");
        private void Cards_3_container_btn_bundle_btn_btn_states_FreeLabel() => _cards_3_container_btn_bundle_btn_btn_states.StateMachine.SendEvent("free_label");
        private Task Cards_3_container_btn_bundle_btn_btn_states_FreeLabel_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_btn_states, "free_label");
        private void Cards_3_container_btn_bundle_btn_glow_states_Hide() => _cards_3_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("hide");
        private Task Cards_3_container_btn_bundle_btn_glow_states_Hide_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_glow_states, "hide");
        private void Cards_3_container_btn_bundle_btn_glow_states_Show() => _cards_3_container_btn_bundle_btn_glow_states.StateMachine.SendEvent("show");
        private Task Cards_3_container_btn_bundle_btn_glow_states_Show_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_glow_states, "show");
        private void Cards_3_container_btn_bundle_btn_glow_states_anim_states_Off() => _cards_3_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("off");
        private Task Cards_3_container_btn_bundle_btn_glow_states_anim_states_Off_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_glow_states_anim_states, "off");
        private void Cards_3_container_btn_bundle_btn_glow_states_anim_states_On() => _cards_3_container_btn_bundle_btn_glow_states_anim_states.StateMachine.SendEvent("on");
        private Task Cards_3_container_btn_bundle_btn_glow_states_anim_states_On_Async() => SendEventAsync(_cards_3_container_btn_bundle_btn_glow_states_anim_states, "on");

        /// <summary>
        /// Chest sound events; "off" is sent by Reset, and chest_1 to chest_3 are reached through
        /// _chestSounds by level.
        /// </summary>
        private void Chest_sounds_Off() => _chest_sounds.StateMachine.SendEvent("off");
        private Task Chest_sounds_Off_Async() => SendEventAsync(_chest_sounds, "off");
        private void Chest_sounds_Chest1() => _chest_sounds.StateMachine.SendEvent("chest_1");
        private Task Chest_sounds_Chest1_Async() => SendEventAsync(_chest_sounds, "chest_1");
        private void Chest_sounds_Chest2() => _chest_sounds.StateMachine.SendEvent("chest_2");
        private Task Chest_sounds_Chest2_Async() => SendEventAsync(_chest_sounds, "chest_2");
        private void Chest_sounds_Chest3() => _chest_sounds.StateMachine.SendEvent("chest_3");
        private Task Chest_sounds_Chest3_Async() => SendEventAsync(_chest_sounds, "chest_3");

        /// <summary>
        /// Shadow card sound events; Reset sends "off" and PlayShadowCardSound sends "play".
        /// </summary>
        private void Shadowcard_sound_Off() => _shadowcard_sound.StateMachine.SendEvent("off");
        private Task Shadowcard_sound_Off_Async() => SendEventAsync(_shadowcard_sound, "off");
        private void Shadowcard_sound_Play() => _shadowcard_sound.StateMachine.SendEvent("play");
        private Task Shadowcard_sound_Play_Async() => SendEventAsync(_shadowcard_sound, "play");

        /// <summary>
        /// Resolves every node by id before calling the base implementation. Lookups go from parent
        /// to child, so each parent field must be set before its children are searched. Searching
        /// inside the per-card node lets all four cards reuse the same child ids such as "sun_ph"
        /// and "container_btn".
        /// </summary>
        protected override void InitializeComponents()
        {
            // Top-level nodes are searched from the root; the footer text and free round text
            // below are searched inside their footer nodes.
            _footer_states = _rootNode.FindById<ControlNode>("footer_states");
            _footer_tutorial = _rootNode.FindById<ControlNode>("footer_tutorial");
            _cards_0 = _rootNode.FindById<ControlNode>("cards_0");
            _cards_1 = _rootNode.FindById<ControlNode>("cards_1");
            _cards_2 = _rootNode.FindById<ControlNode>("cards_2");
            _cards_3 = _rootNode.FindById<ControlNode>("cards_3");
            _cards_pick_anim_ph = _rootNode.FindById<ControlNode>("cards_pick_anim_ph");
            _requirements_ph = _rootNode.FindById<ControlNode>("requirements_ph");
            _chest_sounds = _rootNode.FindById<ControlNode>("chest_sounds");
            _shadowcard_sound = _rootNode.FindById<ControlNode>("shadowcard_sound");
            _footer_txt = _footer_states.FindById<BitmapTextNode>("footer_txt");
            _free_round_txt = _footer_tutorial.FindById<ControlNode>("free_round_txt");

            // Each slot's placeholder comes from its own card node, so slot i gets the "sun_ph"
            // inside "cards_i".
            _cards_0_sun_ph = _cards_0.FindById<ContainerNode>("sun_ph");
            _cards_1_sun_ph = _cards_1.FindById<ContainerNode>("sun_ph");
            _cards_2_sun_ph = _cards_2.FindById<ContainerNode>("sun_ph");
            _cards_3_sun_ph = _cards_3.FindById<ContainerNode>("sun_ph");

            _cards_0_container_btn = _cards_0.FindById<ControlNode>("container_btn");
            _cards_1_container_btn = _cards_1.FindById<ControlNode>("container_btn");
            _cards_2_container_btn = _cards_2.FindById<ControlNode>("container_btn");
            _cards_3_container_btn = _cards_3.FindById<ControlNode>("container_btn");

            _cards_0_bundle_title = _cards_0.FindById<ContainerNode>("bundle_title");
            _cards_1_bundle_title = _cards_1.FindById<ContainerNode>("bundle_title");
            _cards_2_bundle_title = _cards_2.FindById<ContainerNode>("bundle_title");
            _cards_3_bundle_title = _cards_3.FindById<ContainerNode>("bundle_title");

            _cards_0_cards_ph = _cards_0.FindById<ContainerNode>("cards_ph");
            _cards_1_cards_ph = _cards_1.FindById<ContainerNode>("cards_ph");
            _cards_2_cards_ph = _cards_2.FindById<ContainerNode>("cards_ph");
            _cards_3_cards_ph = _cards_3.FindById<ContainerNode>("cards_ph");

            // Buttons are searched inside the container nodes found just above, so this group
            // depends on that order.
            _cards_0_container_btn_bundle_btn = _cards_0_container_btn.FindById<ButtonNode>("bundle_btn");
            _cards_1_container_btn_bundle_btn = _cards_1_container_btn.FindById<ButtonNode>("bundle_btn");
            _cards_2_container_btn_bundle_btn = _cards_2_container_btn.FindById<ButtonNode>("bundle_btn");
            _cards_3_container_btn_bundle_btn = _cards_3_container_btn.FindById<ButtonNode>("bundle_btn");

            _cards_0_bundle_title_title_txt = _cards_0_bundle_title.FindById<BitmapTextNode>("title_txt");
            _cards_1_bundle_title_title_txt = _cards_1_bundle_title.FindById<BitmapTextNode>("title_txt");
            _cards_2_bundle_title_title_txt = _cards_2_bundle_title.FindById<BitmapTextNode>("title_txt");
            _cards_3_bundle_title_title_txt = _cards_3_bundle_title.FindById<BitmapTextNode>("title_txt");

            // The state and glow nodes are searched inside each bundle button; the text nodes
            // after them are searched inside these state nodes.
            _cards_0_container_btn_bundle_btn_btn_states = _cards_0_container_btn_bundle_btn.FindById<ControlNode>("btn_states");
            _cards_1_container_btn_bundle_btn_btn_states = _cards_1_container_btn_bundle_btn.FindById<ControlNode>("btn_states");
            _cards_2_container_btn_bundle_btn_btn_states = _cards_2_container_btn_bundle_btn.FindById<ControlNode>("btn_states");
            _cards_3_container_btn_bundle_btn_btn_states = _cards_3_container_btn_bundle_btn.FindById<ControlNode>("btn_states");

            _cards_0_container_btn_bundle_btn_glow_states = _cards_0_container_btn_bundle_btn.FindById<ControlNode>("glow_states");
            _cards_1_container_btn_bundle_btn_glow_states = _cards_1_container_btn_bundle_btn.FindById<ControlNode>("glow_states");
            _cards_2_container_btn_bundle_btn_glow_states = _cards_2_container_btn_bundle_btn.FindById<ControlNode>("glow_states");
            _cards_3_container_btn_bundle_btn_glow_states = _cards_3_container_btn_bundle_btn.FindById<ControlNode>("glow_states");

            _cards_0_container_btn_bundle_btn_mc_sfxButtonSound = _cards_0_container_btn_bundle_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _cards_1_container_btn_bundle_btn_mc_sfxButtonSound = _cards_1_container_btn_bundle_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _cards_2_container_btn_bundle_btn_mc_sfxButtonSound = _cards_2_container_btn_bundle_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _cards_3_container_btn_bundle_btn_mc_sfxButtonSound = _cards_3_container_btn_bundle_btn.FindById<SoundNode>("mc_sfxButtonSound");

            _cards_0_container_btn_bundle_btn_btn_states_price_txt = _cards_0_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("price_txt");
            _cards_1_container_btn_bundle_btn_btn_states_price_txt = _cards_1_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("price_txt");
            _cards_2_container_btn_bundle_btn_btn_states_price_txt = _cards_2_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("price_txt");
            _cards_3_container_btn_bundle_btn_btn_states_price_txt = _cards_3_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("price_txt");

            _cards_0_container_btn_bundle_btn_btn_states_old_price_txt = _cards_0_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("old_price_txt");
            _cards_1_container_btn_bundle_btn_btn_states_old_price_txt = _cards_1_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("old_price_txt");
            _cards_2_container_btn_bundle_btn_btn_states_old_price_txt = _cards_2_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("old_price_txt");
            _cards_3_container_btn_bundle_btn_btn_states_old_price_txt = _cards_3_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("old_price_txt");

            _cards_0_container_btn_bundle_btn_btn_states_new_price_txt = _cards_0_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("new_price_txt");
            _cards_1_container_btn_bundle_btn_btn_states_new_price_txt = _cards_1_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("new_price_txt");
            _cards_2_container_btn_bundle_btn_btn_states_new_price_txt = _cards_2_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("new_price_txt");
            _cards_3_container_btn_bundle_btn_btn_states_new_price_txt = _cards_3_container_btn_bundle_btn_btn_states.FindById<BitmapTextNode>("new_price_txt");

            _cards_0_container_btn_bundle_btn_btn_states_free_txt = _cards_0_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_txt");
            _cards_1_container_btn_bundle_btn_btn_states_free_txt = _cards_1_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_txt");
            _cards_2_container_btn_bundle_btn_btn_states_free_txt = _cards_2_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_txt");
            _cards_3_container_btn_bundle_btn_btn_states_free_txt = _cards_3_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_txt");

            _cards_0_container_btn_bundle_btn_btn_states_free_label = _cards_0_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_label");
            _cards_1_container_btn_bundle_btn_btn_states_free_label = _cards_1_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_label");
            _cards_2_container_btn_bundle_btn_btn_states_free_label = _cards_2_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_label");
            _cards_3_container_btn_bundle_btn_btn_states_free_label = _cards_3_container_btn_bundle_btn_btn_states.FindById<MultilineBitmapTextNode>("free_label");

            // Glow animation nodes are searched inside the glow nodes, which must already be
            // resolved.
            _cards_0_container_btn_bundle_btn_glow_states_anim_states = _cards_0_container_btn_bundle_btn_glow_states.FindById<ControlNode>("anim_states");
            _cards_1_container_btn_bundle_btn_glow_states_anim_states = _cards_1_container_btn_bundle_btn_glow_states.FindById<ControlNode>("anim_states");
            _cards_2_container_btn_bundle_btn_glow_states_anim_states = _cards_2_container_btn_bundle_btn_glow_states.FindById<ControlNode>("anim_states");
            _cards_3_container_btn_bundle_btn_glow_states_anim_states = _cards_3_container_btn_bundle_btn_glow_states.FindById<ControlNode>("anim_states");

            // Called last, after all node fields of this class are set.
            base.InitializeComponents();
        }
    }
}
