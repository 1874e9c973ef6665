/*
 * Drives a slot machine's bottom control panel. The generic base routes autospin, autospin-stop,
 * spin, stop and paytable clicks from a shared event aggregator to handlers while the panel is
 * shown. The V1 component builds its view, a custom spin button and optional bet tier labels, then
 * registers one presenter per panel area, each bound to view parts, shared colour data and
 * services. State changes follow two paths: click handlers take a cloned state, edit it and push
 * it back through UpdateUiState, while bet tooltip handlers edit CurrentState in place and rely on
 * a later PanelUiStateChanged event to run AdjustPresenters.
 */
using BB.Assets;
using BB.Features.User.Inventory.Coins;
using BB.MonosyneExt;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.Presenters.V1;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Ui.WinMeter;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom;
using BB.Slots.Common.Views.Bottom.V1;
using BB.Slots.Common.Views.Wrappers;
using Monosyne.Components;
using XLog;
using BB.Controllers;

namespace BB.Slots.Common.Components.Loose
{
    /// <summary>
    /// Shared bottom-panel logic. Button handlers are subscribed while the panel is shown and
    /// unsubscribed when it is hidden, so clicks on a hidden panel do nothing.
    /// </summary>
    internal abstract class BottomUiComponentBase<TView> : SlotUiComponentBase<TView, BottomUiState>, ISlotBottomUi
        where TView : IBottomUiView
    {
        /// <summary>
        /// Kept for derived classes: the V1 autospin handler starts spins through it, and the
        /// spin/stop and autospin presenters receive it.
        /// </summary>
        protected readonly ISpinManager SpinManager;
        /// <summary>
        /// Source of every click, tooltip and panel-state event this code listens to; the same
        /// instance is also handed to several presenters.
        /// </summary>
        protected readonly MachineEventsAggregator EventsAggregator;

        /// <summary>
        /// Only the spin manager and aggregator are stored here; the other dependencies go straight
        /// to the base component.
        /// </summary>
        protected BottomUiComponentBase(
            IUiFactory uiFactory,
            ISpinManager spinManager,
            ISlotStateProvider slotStateProvider,
            ISlotSceneNodesWrapper[] wrappers,
            MachineEventsAggregator eventsAggregator) : base(uiFactory, slotStateProvider, wrappers)
        {
            SpinManager = spinManager;
            EventsAggregator = eventsAggregator;
        }

        /// <summary>
        /// Callers receive a copy. Changes to it take effect only when passed back through
        /// UpdateUiState.
        /// </summary>
        public override BottomUiState ActualState => CurrentState.Clone();

        /// <summary>
        /// The V1 component overrides this with an identical chain, so both levels start from the
        /// same state.
        /// </summary>
        protected override BottomUiState GetInitialState()
        {
            // Starts from everything disabled and enables only what the current slot state allows.
            return new BottomUiStateBuilder(BottomUiState.AllDisabled())
                .FromSlotState(SlotStateProvider)
                .Build();
        }

        /// <summary>
        /// Each subscription here has a matching Unsubscribe in HideInternal. Adding a handler to
        /// one list but not the other would leave it attached after hide or missing after show.
        /// </summary>
        protected override void ShowInternal()
        {
            EventsAggregator.AutoSpinClicked.Subscribe(OnAutoSpinClicked);
            EventsAggregator.AutoSpinStopClicked.Subscribe(OnAutoSpinStopClicked);
            EventsAggregator.SpinClicked.Subscribe(OnSpinClicked);
            EventsAggregator.StopClicked.Subscribe(OnStopClicked);
            EventsAggregator.PaytableClicked.Subscribe(OnPaytableClicked);
        }

        /// <summary>
        /// Removes exactly the five handlers added in ShowInternal, passing the same method groups.
        /// </summary>
        protected override void HideInternal()
        {
            EventsAggregator.AutoSpinClicked.Unsubscribe(OnAutoSpinClicked);
            EventsAggregator.AutoSpinStopClicked.Unsubscribe(OnAutoSpinStopClicked);
            EventsAggregator.SpinClicked.Unsubscribe(OnSpinClicked);
            EventsAggregator.StopClicked.Unsubscribe(OnStopClicked);
            EventsAggregator.PaytableClicked.Unsubscribe(OnPaytableClicked);
        }

        /// <summary>
        /// Derived classes decide how the autospin button face and disabled flag change on these
        /// clicks.
        /// </summary>
        protected abstract void OnAutoSpinStopClicked();

        protected abstract void OnAutoSpinClicked();

        protected abstract void OnPaytableClicked();

        /// <summary>
        /// Stop does not touch the panel state; it only clears the autospin flag through the
        /// property setter.
        /// </summary>
        protected void OnStopClicked()
        {
            // Stop ends autospin by setting the property, unlike Spin, which turns autospin off
            // silently.
            SlotStateProvider.IsAutospins = false;
        }

        /// <summary>
        /// This handler itself starts no spin and does not call SpinManager; it only clears
        /// autospin through the silent setter.
        /// </summary>
        protected void OnSpinClicked()
        {
            // Passing false means a spin click always leaves autospin off, whatever it was before.
            SlotStateProvider.SetAutospinsSilent(false);
        }
    }

    /// <summary>
    /// Bottom panel variant with bet tiers, paytable and bonus-spin readouts. No win meter is
    /// shown.
    /// </summary>
    internal class BottomUiV1Component : BottomUiComponentBase<IBottomUiV1View>
    {
        /// <summary>
        /// Supplies ColorData, which is passed to almost every presenter so they share one colour
        /// source.
        /// </summary>
        private readonly ISlotScenesProvider _slotScenesProvider;
        /// <summary>
        /// Shared by the bet button, tooltip, total bet, total lines and bonus total bet
        /// presenters.
        /// </summary>
        private readonly IBettingManager _bettingManager;
        private readonly ISlotUserSession _slotSession;
        private readonly ISlotViewsFactory _slotViewsFactory;
        /// <summary>
        /// Used only by OnPaytableClicked to open the paytable popup.
        /// </summary>
        private readonly IPaytablePopupFactory _paytablePopupFactory;
        private readonly ICoinsEventProducer _eventProducer;
        /// <summary>
        /// Read in RegisterPresenters to decide whether the fixed-bet info presenter is added.
        /// </summary>
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        /// <summary>
        /// Checked in CreateUi to choose the view variant with or without the big wheel.
        /// </summary>
        private readonly ISlotFeaturesProvider _slotFeatures;
        private readonly NavigationStack _navigationStack;
        /// <summary>
        /// Assigned in CreateUi; read by CreateSpinStopPresenter and disposed in OnDispose.
        /// </summary>
        private ICustomSpinButtonView _spinButton;

        /// <summary>
        /// Every dependency is stored or forwarded; none is used until the component starts and
        /// builds its UI.
        /// </summary>
        public BottomUiV1Component(
            ISlotScenesProvider slotScenesProvider,
            ISlotStateProvider slotStateProvider,
            MachineEventsAggregator aggregator,
            IBettingManager bettingManager,
            ISlotUserSession slotSession,
            ISlotViewsFactory slotViewsFactory,
            IPaytablePopupFactory paytablePopupFactory,
            ICoinsEventProducer eventProducer,
            ISpinManager spinManager,
            IUiFactory uiFactory,
            ISlotDataModelsHolder dataModelsHolder,
            ISlotFeaturesProvider slotFeatures,
            ISlotSceneNodesWrapper[] wrappers,
            NavigationStack navigationStack)
            : base(
                uiFactory,
                spinManager,
                slotStateProvider,
                wrappers,
                aggregator)
        {
            _slotScenesProvider = slotScenesProvider;
            _bettingManager = bettingManager;
            _slotSession = slotSession;
            _slotViewsFactory = slotViewsFactory;
            _paytablePopupFactory = paytablePopupFactory;
            _eventProducer = eventProducer;
            _dataModelsHolder = dataModelsHolder;
            _slotFeatures = slotFeatures;
            _navigationStack = navigationStack;
        }

        /// <summary>
        /// A single shared instance is returned rather than null, so the base class always has a
        /// meter object.
        /// </summary>
        protected override ITotalWinMeter WinMeter => EmptyTotalWinMeter.Instance;

        /// <summary>
        /// Behaves like the base override: each read returns a fresh clone of CurrentState.
        /// </summary>
        public override BottomUiState ActualState => CurrentState.Clone();

        /// <summary>
        /// Base start logic runs first, then tooltip and panel-state listeners are attached for the
        /// component's lifetime, independent of show and hide.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            EventsAggregator.BetTooltipShown.Subscribe(BetTooltipOnShown);
            EventsAggregator.BetTooltipHidden.Subscribe(BetTooltipOnHidden);

            // Any panel state change re-runs AdjustPresenters, which is also how in-place edits
            // from the tooltip handlers reach the view.
            EventsAggregator.PanelUiStateChanged.Subscribe(UpdateUi);
        }

        /// <summary>
        /// Mirrors OnStart, removing the same three listeners after the base stop logic.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            EventsAggregator.BetTooltipShown.Unsubscribe(BetTooltipOnShown);
            EventsAggregator.BetTooltipHidden.Unsubscribe(BetTooltipOnHidden);

            EventsAggregator.PanelUiStateChanged.Unsubscribe(UpdateUi);
        }

        /// <summary>
        /// The spin button is created in CreateUi, so it can still be null if the view was never
        /// built.
        /// </summary>
        protected override void OnDispose()
        {
            _spinButton.DisposeIfNotNull();

            // The spin button is released before the base dispose runs.
            base.OnDispose();
        }

        /// <summary>
        /// Both branches request the view with the argument true, so the two variants are built the
        /// same way and differ only in type.
        /// </summary>
        protected override IBottomUiV1View CreateUi()
        {
            // The variant without the big wheel is used when the machine lacks that module. It is
            // still handled through the IBottomUiV1View interface.
            IBottomUiV1View view = _slotFeatures.SupportsModule(SlotModule.BigWheel) ?
                UiFactory.Create<IBottomUiV1View>(true) :
                UiFactory.Create<IBottomUiV1NoBwwView>(true);

            // The spin button must exist before RegisterPresenters, because the spin/stop
            // presenter binds to its Button.
            _spinButton = _slotViewsFactory.CreateAndInitialize<ICustomSpinButtonView>();

            // The spin button is parented into the view's placeholder instead of being part of the
            // view itself.
            view.SpinButtonPlaceholder.AddChild(_spinButton);

            // Tier labels are optional. The first failed creation stops the loop, so later tiers
            // get no label even if one could have been created.
            foreach (int key in view.BetTierButtons.Keys)
            {
                // For example, with tier keys 0, 1 and 2 and a failure on the second attempt, only
                // tier 0 gets a label.
                if (!_slotViewsFactory.TryCreateAndInitialize(out ICustomBetLabelView tierText))
                    break;

                // Relies on every key in BetTierButtons also existing in BetTierLabelContainers.
                view.BetTierLabelContainers[key].AddChild(tierText);
            }

            // Returned only after the spin button and labels are attached, so presenters see a
            // complete view.
            return view;
        }

        /// <summary>
        /// Runs after CreateUi, because the factory methods read View and _spinButton.
        /// </summary>
        protected override void RegisterPresenters()
        {
            // Presenters are built in this order. The bet info presenter is added only for
            // machines with a fixed bet, and it uses the machine's own text.
            Presenters.Add(CreatePanelPresenter());
            Presenters.Add(CreateBetButtonPresenter());
            Presenters.Add(CreateBetTooltipPresenter());
            Presenters.Add(CreateSpinStopPresenter());
            Presenters.Add(CreateAutoSpinPresenter());
            Presenters.Add(CreateTotalBetPresenter());
            Presenters.Add(CreateTotalBetBackgroundPresenter());
            Presenters.Add(CreateTotalLinesPresenter());
            Presenters.Add(CreateTotalLinesBackgroundPresenter());
            Presenters.Add(CreatePaytablePresenter());
            Presenters.Add(CreateBonusSpinsLeftPresenter());
            Presenters.Add(CreateBonusSpinsTotalBetPresenter());
            Presenters.Add(CreateBonusSpinsTotalWinPresenter());
            Presenters.Add(CreatePaylineInfoPresenter());

            // The fixed-bet flag is read at registration time only; a later change to the model
            // does not add or remove this presenter.
            if (_dataModelsHolder.MachineDataModel.Info.HasFixedBet)
            {
                // The text comes from the machine model and is passed unchanged to the presenter.
                Presenters.Add(CreateBetInfoPresenter(_dataModelsHolder.MachineDataModel.Info.FixedBetText));
            }
        }

        protected override BottomUiState GetInitialState()
        {
            return new BottomUiStateBuilder(BottomUiState.AllDisabled())
                   .FromSlotState(SlotStateProvider)
                   .Build();
        }

        /// <summary>
        /// Ignores any event payload and simply delegates to the base class's AdjustPresenters.
        /// </summary>
        private void UpdateUi()
        {
            AdjustPresenters();
        }

        private IBottomUiPresenter CreatePanelPresenter()
        {
            // Wraps the panel itself; its FramePulse is also handed to the bonus total win
            // presenter.
            return new BottomPanelPresenter(View.BottomPanel);
        }

        private IBottomUiPresenter CreateBetButtonPresenter()
        {
            // Gets the aggregator along with the betting manager, so the bet button is tied to the
            // shared event flow.
            return new BetButtonV1Presenter(
                View.BetButton,
                View.BetButtonColor,
                _slotScenesProvider.ColorData,
                _bettingManager,
                EventsAggregator);
        }

        private IBottomUiPresenter CreateBetTooltipPresenter()
        {
            // Receives the tier buttons, both colour sets and the views factory, plus the coin
            // event producer and user session.
            return new BetTooltipV1Presenter(
                View.BetTooltip,
                View.BetTierButtons,
                View.BetTierButtonsColors,
                View.BetTierButtonTextsColors,
                _slotScenesProvider.ColorData,
                _slotViewsFactory,
                _bettingManager,
                EventsAggregator,
                _eventProducer,
                _slotSession);
        }

        private IBottomUiPresenter CreateSpinStopPresenter()
        {
            // The cast requires View.Content to be a GameComponent; any other type throws
            // InvalidCastException here. The platform comes from that component's game.
            return new SpinStopV1Presenter(
                _spinButton.Button,
                ((GameComponent)View.Content).Game.Platform,
                SpinManager,
                _navigationStack,
                SlotStateProvider,
                EventsAggregator);
        }

        private IBottomUiPresenter CreateAutoSpinPresenter()
        {
            // Built from the view's autospin button and colour holder plus the spin manager and
            // aggregator.
            return new AutoSpinV1Presenter(
                View.AutoSpinButton,
                View.AutoSpinButtonColor,
                _slotScenesProvider.ColorData,
                SpinManager,
                EventsAggregator);
        }

        private IBottomUiPresenter CreateTotalBetBackgroundPresenter()
        {
            // Total bet and its background are separate presenters, each with its own container
            // and colour holder.
            return new TotalBetBackgroundV1Presenter(
                View.TotalBetBackgroundContainer,
                View.TotalBetBackgroundContainerColor,
                _slotScenesProvider.ColorData);
        }

        private IBottomUiPresenter CreateTotalBetPresenter()
        {
            return new TotalBetV1Presenter(
                View.TotalBetContainer,
                View.TotalBetContainerColor,
                View.TotalBetText,
                _slotScenesProvider.ColorData,
                _bettingManager);
        }

        private IBottomUiPresenter CreateTotalLinesBackgroundPresenter()
        {
            // Same split as the total bet: the background presenter gets only container, colour
            // holder and ColorData.
            return new TotalLinesBackgroundV1Presenter(
                View.TotalLinesBackgroundContainer,
                View.TotalLinesBackgroundContainerColor,
                _slotScenesProvider.ColorData);
        }

        private IBottomUiPresenter CreateTotalLinesPresenter()
        {
            // Gets the betting manager, unlike its background presenter.
            return new TotalLinesV1Presenter(
                View.TotalLinesContainer,
                View.TotalLinesContainerColor,
                _slotScenesProvider.ColorData,
                _bettingManager);
        }

        private IBottomUiPresenter CreatePaytablePresenter()
        {
            return new PaytableButtonV1Presenter(
                View.PaytableButton,
                View.PaytableButtonColor,
                _slotScenesProvider.ColorData,
                EventsAggregator);
        }

        private IBottomUiPresenter CreateBonusSpinsLeftPresenter()
        {
            // Reads spin counts from the slot state provider rather than the betting manager.
            return new SpinsLeftV1Presenter(
                View.SpinsLeftContainerColor,
                View.SpinsLeftTextColor,
                _slotScenesProvider.ColorData,
                View.SpinsLeftText,
                SlotStateProvider);
        }

        private IBottomUiPresenter CreateBonusSpinsTotalBetPresenter()
        {
            return new BonusTotalBetV1Presenter(
                View.TotalBetBonusContainerColor,
                View.TotalBetTextBonusColor,
                View.TotalBetBonusText,
                _slotScenesProvider.ColorData,
                _bettingManager);
        }

        private IBottomUiPresenter CreateBonusSpinsTotalWinPresenter()
        {
            // Gets the aggregator as well as the win text and frame pulse, unlike the other bonus
            // presenters.
            return new BonusTotalWinV1Presenter(
                View.TotalWinBonusContainer,
                View.BottomPanel.FramePulse,
                View.TotalWinBonusContainerColor,
                View.TotalWinTextBonusColor,
                _slotScenesProvider.ColorData,
                View.TotalWinBonusText,
                EventsAggregator);
        }

        private IBottomUiPresenter CreateBetInfoPresenter(string text)
        {
            // The fixed-bet text is passed in by RegisterPresenters rather than read here.
            return new BetInfoPresenter(View.BetInfoBlock, View.BetInfoText, EventsAggregator, text);
        }

        private IBottomUiPresenter CreatePaylineInfoPresenter()
        {
            // Registered for every machine, unlike the bet info presenter.
            return new PaylineInfoPresenter(View.PaylineInfoBlock, View.PaylineInfoText, EventsAggregator);
        }

        protected override void OnAutoSpinClicked()
        {
            // The button switches to its Stop face before the spin starts, so the first autospin
            // already shows Stop.
            BottomUiState state = ActualState;

            // Enabling is forced, so the button is usable even if a tooltip had disabled it.
            state.AutoSpinButtonState.IsDisabled = false;
            state.AutoSpinButtonState.InternalState = SpinStopButtonInternalState.Stop;

            // Pushes the edited copy back; without this call the clone's changes would be lost.
            UpdateUiState(state);

            // The spin is started before IsAutospins is set.
            SpinManager.StartSpinIfPossible();

            SlotStateProvider.IsAutospins = true;
        }

        protected override void OnAutoSpinStopClicked()
        {
            // Works on a clone, as in OnAutoSpinClicked.
            BottomUiState state = ActualState;

            state.AutoSpinButtonState.IsDisabled = false;
            // Returns the button to its Spin face before the autospin flag is cleared below.
            state.AutoSpinButtonState.InternalState = SpinStopButtonInternalState.Spin;

            UpdateUiState(state);

            // Uses the property setter, the same path OnStopClicked uses, not the silent setter.
            SlotStateProvider.IsAutospins = false;
        }

        protected override async void OnPaytableClicked()
        {
            // Autospin is turned off before the popup opens, so spins do not keep running behind
            // the paytable.
            SlotStateProvider.IsAutospins = false;

            // Nothing follows the await, so autospin stays off after the popup closes unless
            // turned on elsewhere.
            await _paytablePopupFactory.ShowPaytablePopupAsync();
        }

        /// <summary>
        /// These handlers change CurrentState directly instead of calling UpdateUiState, so the
        /// view changes only on the next update.
        /// </summary>
        private void BetTooltipOnShown()
        {
            // While the bet tier panel is open, paytable and autospin are blocked. Hiding the
            // panel re-enables both, even if they were disabled before it opened.
            CurrentState.BetTierPanelState.IsVisible = true;
            // Paytable and autospin are blocked while the tier panel is open.
            CurrentState.PaytableButtonState.IsDisabled = true;
            CurrentState.AutoSpinButtonState.IsDisabled = true;
        }

        private void BetTooltipOnHidden()
        {
            // Resets the same three flags BetTooltipOnShown set, again without calling
            // UpdateUiState.
            CurrentState.BetTierPanelState.IsVisible = false;
            CurrentState.PaytableButtonState.IsDisabled = false;
            CurrentState.AutoSpinButtonState.IsDisabled = false;
        }
    }
}
