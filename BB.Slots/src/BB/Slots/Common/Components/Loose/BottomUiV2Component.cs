/*
 * Drives the version-2 bottom bar of a slot machine. It builds the view with either a
 * slot-specific or a built-in info panel, registers one presenter per control, and keeps a shared
 * BottomUiState in step with betting, autospin and win events. Every state change follows one
 * pattern: read ActualState, edit some fields, and pass the result to UpdateUiState, which
 * recomputes the bet-limit flags and the win-meter variant before the base class applies it.
 * ShowInternal adds event subscriptions and HideInternal removes the same ones. The total win
 * meter comes from its presenter, so presenters must be registered before anything uses WinMeter.
 */
namespace BB.Slots.Common.Components.Loose
{
    using BB.Assets;
    using BB.Controllers;
    using BB.MonosyneExt.Utils;
    using BB.Slots.Common.Data.Betting;
    using BB.Slots.Common.Data;
    using BB.Slots.Common.Flow;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Networking.Models;
    using BB.Slots.Common.Sounds;
    using BB.Slots.Common.Ui.Bottom.Presenters.Common;
    using BB.Slots.Common.Ui.Bottom.Presenters.V2;
    using BB.Slots.Common.Ui.Bottom.States;
    using BB.Slots.Common.Ui.Popups.Base;
    using BB.Slots.Common.Ui.WinMeter;
    using BB.Slots.Common.Views;
    using BB.Slots.Common.Views.Bottom.V2;
    using BB.Slots.Common.Views.Wrappers;
    using Core.Utils;
    using Monosyne.Components;
    using System;
    using Monosyne.Input;

    internal class BottomUiV2Component : BottomUiComponentBase<IBottomUiV2View>
    {
        private readonly IBettingManager _bettingManager;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IMachineSoundModel _soundModel;
        private readonly IPaytablePopupFactory _paytablePopupFactory;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly IWinMeterAggregator _winMeterAggregator;
        private readonly ISlotFeaturesProvider _slotFeaturesProvider;
        private readonly NavigationStack _navigationStack;
        private readonly AbstractTouchTranslator _touchTranslator;
        /// <summary>
        /// Set only in CreateTotalWinMeterPresenter and exposed to the base class through WinMeter;
        /// it is null until that presenter has been created.
        /// </summary>
        private ITotalWinMeter _totalWinMeter;

        public BottomUiV2Component(
            IUiFactory uiFactory,
            ISpinManager spinManager,
            IBettingManager bettingManager,
            ISlotViewsFactory slotViewsFactory,
            ISlotStateProvider slotStateProvider,
            IMachineSoundModel soundModel,
            IPaytablePopupFactory paytablePopupFactory,
            ISlotDataModelsHolder dataModelsHolder,
            ISlotScenesProvider slotScenesProvider,
            IWinMeterAggregator winMeterAggregator,
            ISlotFeaturesProvider slotFeaturesProvider,
            ISlotSceneNodesWrapper[] wrappers,
            NavigationStack navigationStack,
            AbstractTouchTranslator touchTranslator,
            MachineEventsAggregator eventsAggregator)
            : base(uiFactory, spinManager, slotStateProvider, wrappers, eventsAggregator)
        {
            _bettingManager = bettingManager;
            _slotViewsFactory = slotViewsFactory;
            _soundModel = soundModel;
            _paytablePopupFactory = paytablePopupFactory;
            _dataModelsHolder = dataModelsHolder;
            _slotScenesProvider = slotScenesProvider;
            _winMeterAggregator = winMeterAggregator;
            _slotFeaturesProvider = slotFeaturesProvider;
            _navigationStack = navigationStack;
            _touchTranslator = touchTranslator;
        }

        protected override ITotalWinMeter WinMeter => _totalWinMeter;

        /// <summary>
        /// A slot-specific info panel from the views factory takes precedence. The built-in panel
        /// from UiFactory is created only when TryCreate fails, so the view gets exactly one info
        /// panel either way.
        /// </summary>
        protected override IBottomUiV2View CreateUi()
        {
            IBottomUiV2View view = base.CreateUi();

            ICustomBottomUiV2InfoPanelView customInfoPanelView;
            if (_slotViewsFactory.TryCreate(out customInfoPanelView))
            {
                view.AttachInfoPanel(customInfoPanelView);
            }
            else
            {
                var infoPanelView = UiFactory.Create<IBuiltinBottomUiV2InfoPanelView>(true);
                view.AttachInfoPanel(infoPanelView);
            }

            return view;
        }

        /// <summary>
        /// The initial state opens with the info panel visible and filled from the active bet. The
        /// panel then shows either a pending win or the Custom bet view.
        /// </summary>
        protected override BottomUiState GetInitialState()
        {
            var state = base.GetInitialState();

            SyncInfoPanelState(state, _bettingManager.ActiveBet);
            state.InfoPanelState.IsVisible = true;

            WinIndicatorData winData = _winMeterAggregator.Current;
            // The comparison is by reference, so any WinIndicatorData object other than the shared
            // Empty instance counts as a pending win, even one equal to it in value.
            if (!ReferenceEquals(winData, WinIndicatorData.Empty))
            {
                state.InfoPanelState.InternalState = InfoPanelInternalState.TotalWin;
                // WinMeter is null until CreateTotalWinMeterPresenter has run, so this step
                // depends on presenters being registered before the initial state is built. The
                // meter is preset to the win's target rather than animated.
                WinMeter.SetAmount(winData.AnimateTo);
                WinMeter.SetProgress(winData.AnimateTo, winData.AnimateGoal);
            }
            else
            {
                state.InfoPanelState.InternalState = InfoPanelInternalState.Custom;
            }

            return state;
        }

        /// <summary>
        /// Every state update passes through here, so callers set only the fields they mean to
        /// change and the derived fields are recomputed. Whenever the bet tier panel is visible,
        /// the paytable button is forced enabled, overriding what the caller or the sync step
        /// produced.
        /// </summary>
        public override void UpdateUiState(BottomUiState state)
        {
            state = SyncPresentersState(state);

            if (state.BetTierPanelState.IsVisible)
            {
                state.PaytableButtonState.IsDisabled = false;
            }

            base.UpdateUiState(state);
        }

        protected override void ShowInternal()
        {
            base.ShowInternal();

            // Each subscription here has a matching removal in HideInternal; adding a handler in
            // one without the other leaves it attached after the UI is hidden.
            _bettingManager.BetChanged += BettingManagerOnBetChanged;

            EventsAggregator.MaxBetClicked.Subscribe(OnMaxBetClicked);
            EventsAggregator.BetIncreaseClicked.Subscribe(OnBetIncreaseClicked);
            EventsAggregator.BetDecreaseClicked.Subscribe(OnBetDecreaseClicked);

            EventsAggregator.UpdateWinIndicator.Subscribe(ShowWinMeter);
        }

        protected override void HideInternal()
        {
            base.HideInternal();

            _bettingManager.BetChanged -= BettingManagerOnBetChanged;

            EventsAggregator.MaxBetClicked.Unsubscribe(OnMaxBetClicked);
            EventsAggregator.BetIncreaseClicked.Unsubscribe(OnBetIncreaseClicked);
            EventsAggregator.BetDecreaseClicked.Unsubscribe(OnBetDecreaseClicked);

            EventsAggregator.UpdateWinIndicator.Unsubscribe(ShowWinMeter);
        }

        /// <summary>
        /// Presenters are added in a fixed order. The bet info block exists only on machines whose
        /// info says HasFixedBet, and then it shows that machine's FixedBetText.
        /// </summary>
        protected override void RegisterPresenters()
        {
            Presenters.Add(CreatePanelPresenter());
            Presenters.Add(CreateTotalBetPresenter());
            Presenters.Add(CreatePaytablePresenter());
            Presenters.Add(CreateBetIncreasePresenter());
            Presenters.Add(CreateBetDecreasePresenter());
            Presenters.Add(CreateMaxBetPresenter());
            Presenters.Add(CreateMaxBetTooltipPresenter());
            Presenters.Add(CreateSpinStopPresenter());
            Presenters.Add(CreateInfoPanelPresenter());
            Presenters.Add(CreateTotalWinMeterPresenter());
            Presenters.Add(CreatePaylineInfoPresenter());
            Presenters.Add(CreateSpinsLeftPresenter());

            if (_dataModelsHolder.MachineDataModel.Info.HasFixedBet)
            {
                Presenters.Add(CreateBetInfoPresenter(_dataModelsHolder.MachineDataModel.Info.FixedBetText));
            }
        }

        private IBottomUiPresenter CreatePanelPresenter()
        {
            return new BottomPanelPresenter(View.BottomPanel);
        }

        private IBottomUiPresenter CreateTotalBetPresenter()
        {
            return new TotalBetV2Presenter(View.TotalBetText, _bettingManager);
        }

        private IBottomUiPresenter CreatePaytablePresenter()
        {
            return new PaytableButtonV2Presenter(View.PaytableButton, EventsAggregator);
        }

        private IBottomUiPresenter CreateBetIncreasePresenter()
        {
            return new BetIncreaseButtonV2Presenter(View.BetIncreaseButton, EventsAggregator);
        }

        private IBottomUiPresenter CreateBetDecreasePresenter()
        {
            return new BetDecreaseButtonV2Presenter(View.BetDecreaseButton, EventsAggregator);
        }

        private IBottomUiPresenter CreateMaxBetPresenter()
        {
            return new MaxBetButtonV2Presenter(View.MaxBetButton, EventsAggregator);
        }

        private IBottomUiPresenter CreateMaxBetTooltipPresenter()
        {
            return new MaxBetTooltipV2Presenter(View.MaxBetTooltip, View.MaxBetAmountText, _touchTranslator, _bettingManager);
        }

        private IBottomUiPresenter CreateSpinStopPresenter()
        {
            // The platform is taken from the game that owns the canvas, so Canvas must be a
            // GameComponent here or the cast throws.
            return new SpinStopButtonV2Presenter(View.SpinButton, SpinManager, ((GameComponent)Canvas).Game.Platform, _navigationStack, SlotStateProvider, EventsAggregator);
        }

        private IBottomUiPresenter CreateInfoPanelPresenter()
        {
            return new InfoPanelV2Presenter(View.InfoPanel);
        }

        private IBottomUiPresenter CreateBetInfoPresenter(string text)
        {
            return new BetInfoPresenter(View.BetInfoBlock, View.BetInfoText, EventsAggregator, text);
        }

        private IBottomUiPresenter CreateTotalWinMeterPresenter()
        {
            // Besides returning the presenter, this keeps its TotalWinMeter in _totalWinMeter, the
            // only place WinMeter gets its value. The meter's animation is driven by the frame
            // pulse of the scene's city container.
            var presenter = new TotalWinMeterV2Presenter(View.InfoPanel.WinMeter, NodeUtils.GetFramePulse(_slotScenesProvider.CityContainer), _soundModel, EventsAggregator);
            _totalWinMeter = presenter.TotalWinMeter;
            return presenter;
        }

        private IBottomUiPresenter CreatePaylineInfoPresenter()
        {
            return new PaylineInfoPresenter(View.PaylineInfoBlock, View.PaylineInfoText, EventsAggregator);
        }

        private IBottomUiPresenter CreateSpinsLeftPresenter()
        {
            return new SpinsLeftV2Presenter(View.SpinsLeftText, SlotStateProvider);
        }

        /// <summary>
        /// Acts only while autospins are running. The button is switched back to Spin before the
        /// flag is cleared and StopClicked is raised.
        /// </summary>
        protected override void OnAutoSpinStopClicked()
        {
            if (SlotStateProvider.IsAutospins)
            {
                BottomUiState autoSpinState = ActualState;
                autoSpinState.AutoSpinButtonState.InternalState = SpinStopButtonInternalState.Spin;
                UpdateUiState(autoSpinState);

                SlotStateProvider.IsAutospins = false;
                EventsAggregator.StopClicked.Raise();
            }
        }

        /// <summary>
        /// Acts only while autospins are off. The button shows Stop, the autospin flag is set, and
        /// the first spin is started directly.
        /// </summary>
        protected override void OnAutoSpinClicked()
        {
            if (!SlotStateProvider.IsAutospins)
            {
                BottomUiState autoSpinState = ActualState;
                autoSpinState.AutoSpinButtonState.InternalState = SpinStopButtonInternalState.Stop;
                UpdateUiState(autoSpinState);

                SlotStateProvider.IsAutospins = true;
                // OnSpinClicked is detached around StartSpinIfPossible, so any SpinClicked raised
                // during that call does not reach it. It is attached again right after.
                EventsAggregator.SpinClicked.Unsubscribe(OnSpinClicked);
                SpinManager.StartSpinIfPossible();
                EventsAggregator.SpinClicked.Subscribe(OnSpinClicked);
            }
        }

        protected override async void OnPaytableClicked()
        {
            await _paytablePopupFactory.ShowPaytablePopupAsync();
        }

        /// <summary>
        /// A bet change always brings the info panel back to its Custom bet view, even if a win was
        /// on show, and refills it from the new bet.
        /// </summary>
        private void BettingManagerOnBetChanged(SpinBet bet)
        {
            BottomUiState state = ActualState;
            state.InfoPanelState.IsVisible = true;
            state.InfoPanelState.InternalState = InfoPanelInternalState.Custom;
            SyncInfoPanelState(state, bet);
            UpdateUiState(state);
        }

        /// <summary>
        /// Copies the bet's big-win eligibility, description and splash id into the info panel
        /// state. The caller still has to pass the state to UpdateUiState.
        /// </summary>
        private void SyncInfoPanelState(BottomUiState state, SpinBet bet)
        {
            state.InfoPanelState.IsEligible = bet.IsBigWinEligible;
            state.InfoPanelState.Description = bet.Description;
            state.InfoPanelState.CustomStateName = bet.SplashId;
        }

        /// <summary>
        /// Nothing happens if the bet was already at its maximum. With showTooltip the tooltip is
        /// only shown. Without it a spin is started at the new bet.
        /// </summary>
        private async void OnMaxBetClicked(bool showTooltip)
        {
            SpinBet oldBet = _bettingManager.ActiveBet;
            bool changed = _bettingManager.TrySetMaximalBet();
            if (changed)
            {
                if (showTooltip)
                {
                    BottomUiState tooltipState = ActualState;
                    tooltipState.MaxBetTooltipState.IsVisible = true;
                    UpdateUiState(tooltipState);
                }
                else
                {
                    // When the maximal bet uses a different ApparatusId, the spin waits for the
                    // next SpinReady event before being requested.
                    if (oldBet.ApparatusId != _bettingManager.ActiveBet.ApparatusId)
                    {
                        var opResult = await TaskUtils.OperationResultFromEvent(
                            a => EventsAggregator.SpinReady.Subscribe(a),
                            a => EventsAggregator.SpinReady.Unsubscribe(a),
                            DisposeToken);

                        // If DisposeToken cancels the wait, the component is being disposed and no
                        // spin is requested.
                        if (opResult.IsCancelled)
                        {
                            return;
                        }
                    }

                    EventsAggregator.SpinClicked.Raise();
                }
            }
        }

        /// <summary>
        /// Steps down one bet index and stops at FirstBetIndex. For example, with FirstBetIndex 0
        /// and the active index at 0, a click does nothing.
        /// </summary>
        private void OnBetDecreaseClicked()
        {
            int betIndex = _bettingManager.ActiveBet.Index;
            if (betIndex > _bettingManager.FirstBetIndex)
            {
                SetBetAndUpdate(betIndex - 1);
            }
        }

        /// <summary>
        /// Steps up one bet index and stops at LastBetIndex.
        /// </summary>
        private void OnBetIncreaseClicked()
        {
            int betIndex = _bettingManager.ActiveBet.Index;
            if (betIndex < _bettingManager.LastBetIndex)
            {
                SetBetAndUpdate(betIndex + 1);
            }
        }

        /// <summary>
        /// Switches the info panel to the win-meter variant chosen by GetWinMeterState. The amount
        /// itself is handled by the total win meter presenter, which also receives
        /// UpdateWinIndicator through the same events aggregator.
        /// </summary>
        private void ShowWinMeter(Tuple<WinIndicatorData, RollupInfo> data)
        {
            BottomUiState state = ActualState;
            state.InfoPanelState.IsVisible = true;
            state.InfoPanelState.InternalState = GetWinMeterState();
            UpdateUiState(state);
        }

        /// <summary>
        /// Any bet step hides the max-bet tooltip. If the betting manager raises BetChanged, the
        /// info panel text is refreshed separately through BettingManagerOnBetChanged.
        /// </summary>
        private void SetBetAndUpdate(int index)
        {
            _bettingManager.SetActiveBet(index, false);

            BottomUiState state = ActualState;
            state.MaxBetTooltipState.IsVisible = false;
            UpdateUiState(state);
        }

        /// <summary>
        /// Derives the limit flags from the active bet index. For example, with indices 0 to 5 and
        /// the active index at 5, only the increase button is limited. TotalWin is treated as a
        /// placeholder and is resolved here to the concrete meter variant.
        /// </summary>
        private BottomUiState SyncPresentersState(BottomUiState state)
        {
            int betIndex = _bettingManager.ActiveBet.Index;
            state.BetDecreaseButtonState.IsBetLimited = betIndex == _bettingManager.FirstBetIndex;
            state.BetIncreaseButtonState.IsBetLimited = betIndex == _bettingManager.LastBetIndex;

            if (state.InfoPanelState.InternalState == InfoPanelInternalState.TotalWin)
            {
                state.InfoPanelState.InternalState = GetWinMeterState();
            }

            return state;
        }

        /// <summary>
        /// Machines that support the BigWheel module get the panel with a progress meter. All
        /// others show the total win without a meter.
        /// </summary>
        private InfoPanelInternalState GetWinMeterState()
        {
            if (!_slotFeaturesProvider.SupportsModule(SlotModule.BigWheel))
            {
                return InfoPanelInternalState.TotalWinNoMeter;
            }

            return InfoPanelInternalState.TotalWinMeter;
        }
    }
}
