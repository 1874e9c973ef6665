/*
 * Hosts one slot "apparatus" at a time and switches between apparatuses when a bet names a
 * different one. OnInitialize builds the first apparatus and both UI bars, OnStart activates the
 * apparatus and subscribes to navigation and bet events, and Run launches the reels flow once
 * under a token linked to the component's disposal. A bet change covers the reels, cancels the
 * flow, swaps the active apparatus inside a shared holder, uncovers the reels and restarts the
 * flow. Every apparatus ever built stays in a cache keyed by id until disposal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BB.Controllers;
using BB.Slots.Common.Controllers.Events;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.Popups;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Ui.Top.States;
using XLog;

namespace BB.Slots.Common.Components.Loose
{
    internal class ApparatusFlowComponent : LooseSlotComponentBase
    {
        public class Parameters
        {
            public int ApparatusId;
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ApparatusFlowComponent));

        private readonly Parameters _parameters;
        private readonly ISpinManager _spinManager;
        private readonly NavigationStack _navigationStack;
        private readonly ISlotDataModelsHolder _slotDataModelsHolder;
        private readonly IPaylineCellsFactory _paylineCellsFactory;
        private readonly IApparatusFactory _apparatusFactory;
        private readonly IBottomUiFactory _bottomUiFactory;
        private readonly ITopUiFactory _topUiFactory;
        private readonly IPlayModeSwitcher _playModeSwitcher;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly IReelsFlowLauncher _flowLauncher;
        private readonly IBettingManager _bettingManager;
        private readonly MachineEventsAggregator _eventsAggregator;

        /// <summary>
        /// Every apparatus built by CreateAndCacheApparatus, active or not, keyed by model id;
        /// entries are never removed and all are disposed in OnDispose.
        /// </summary>
        private readonly Dictionary<int, IApparatus> _cachedApparati;

        /// <summary>
        /// Set by Run after the first launch and never reset, so StopFlow cancels only once a token
        /// source exists.
        /// </summary>
        private bool _isFlowStarted;

        private ISlotBottomUi _slotBottomUi;
        private ISlotTopUi _slotTopUi;

        private ApparatusHolder _apparatusHolder;

        /// <summary>
        /// Linked to DisposeToken, so the running flow ends on StopFlow or on component disposal.
        /// </summary>
        private CancellationTokenSource _apparatusTokenSource;

        public ICollection<int> Ids => _cachedApparati.Keys;
        /// <summary>
        /// Returns the holder itself, not its inner apparatus, so this reference stays the same
        /// object while the holder's Apparatus is swapped on a bet change.
        /// </summary>
        public IApparatus Apparatus => _apparatusHolder;

        public BottomUiState ActualBottomUiState => _slotBottomUi.ActualState;
        public TopUiState ActualTopUiState => _slotTopUi.ActualState;

        public ApparatusFlowComponent(Parameters parameters,
                                      ISpinManager spinManager,
                                      NavigationStack navigationStack,
                                      ISlotDataModelsHolder slotDataModelsHolder,
                                      IPaylineCellsFactory paylineCellsFactory,
                                      IApparatusFactory apparatusFactory,
                                      IBottomUiFactory bottomUiFactory,
                                      ITopUiFactory topUiFactory,
                                      IPlayModeSwitcher playModeSwitcher,
                                      ISlotScenesProvider slotScenesProvider,
                                      IReelsFlowLauncher flowLauncher,
                                      IBettingManager bettingManager,
                                      MachineEventsAggregator eventsAggregator)
        {
            _parameters = parameters;
            _spinManager = spinManager;
            _navigationStack = navigationStack;
            _slotDataModelsHolder = slotDataModelsHolder;
            _paylineCellsFactory = paylineCellsFactory;
            _apparatusFactory = apparatusFactory;
            _bottomUiFactory = bottomUiFactory;
            _topUiFactory = topUiFactory;
            _playModeSwitcher = playModeSwitcher;
            _slotScenesProvider = slotScenesProvider;
            _flowLauncher = flowLauncher;
            _bettingManager = bettingManager;
            _eventsAggregator = eventsAggregator;

            _cachedApparati = new Dictionary<int, IApparatus>();
        }

        protected override void OnInitialize()
        {
            _apparatusHolder = new ApparatusHolder
            {
                Apparatus = CreateAndCacheApparatus(_parameters.ApparatusId)
            };

            _apparatusHolder.Apparatus.Initialize();

            // The UI must be created here because OnStart calls Show on it; the bottom bar is
            // parented to the first apparatus's back group, while the top bar uses the scene
            // layout.
            _slotBottomUi = _bottomUiFactory.CreateBottomUi(this, Apparatus.BackGroup.BottomUiContainer);
            _slotTopUi = _topUiFactory.CreateTopUi(this, _slotScenesProvider.Layout.TopUiContainer);
        }

        protected override void OnStart()
        {
            DispatchBubblingEvent(ApparatusActivatedEvent.Default);

            Apparatus.Activate();

            // Payline cells are mapped only after activation, and are mapped again on every
            // apparatus switch.
            _paylineCellsFactory.MapPaylineCells(Apparatus);

            _slotBottomUi.Show();
            _slotTopUi.Show();

            _navigationStack.Updated += NavigationStackOnUpdated;

            _bettingManager.BetChanged += BettingManagerOnBetChanged;
        }

        /// <summary>
        /// Repeated calls do nothing; later restarts after a switch call StartFlow directly.
        /// </summary>
        public void Run()
        {
            if (!_isFlowStarted)
            {
                StartFlow();

                _isFlowStarted = true;
            }
        }

        private async void StartFlow()
        {
            // A new linked source is created on each start, replacing the one the previous
            // StopFlow cancelled.
            _apparatusTokenSource = CancellationTokenSource.CreateLinkedTokenSource(DisposeToken);

            await _flowLauncher.RunFlowAsync(this, Apparatus, _apparatusTokenSource.Token);
        }

        private void StopFlow()
        {
            if (_isFlowStarted)
            {
                _apparatusTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Switches only when the bet names a positive id different from the current one: with
        /// apparatus 3 active, a bet for 5 switches, while a bet for 3 or 0 is ignored.
        /// </summary>
        private async void BettingManagerOnBetChanged(SpinBet bet)
        {
            if (bet.ApparatusId > 0 && bet.ApparatusId != Apparatus.Id)
            {
                // Animations are aborted and the spin, bet, max-bet and paytable buttons are
                // disabled so nothing can be started while the reels are covered.
                Apparatus.GetUnit<IAnimationUnit>().AbortAllAnimations();

                var savedState = ActualBottomUiState;

                var newState = ActualBottomUiState;

                newState.SpinStopButtonState.IsDisabled = true;
                newState.AutoSpinButtonState.IsDisabled = true;
                newState.BetIncreaseButtonState.IsDisabled = true;
                newState.BetDecreaseButtonState.IsDisabled = true;
                newState.MaxBetButtonState.IsDisabled = true;
                newState.PaytableButtonState.IsDisabled = true;

                UpdateUiState(newState);

                _eventsAggregator.HideBetInfo.Raise();

                await _playModeSwitcher.CoverReelsForModeAsync(Apparatus, bet.SplashId);

                // If the component was disposed during the cover animation, the switch is
                // abandoned before touching the flow or the cache.
                if (DisposeToken.IsCancellationRequested)
                {
                    return;
                }

                // The old flow is cancelled only after the reels are covered.
                StopFlow();

                Apparatus.Deactivate();

                // A cached apparatus is reused without a second Initialize; only a new one is
                // initialized here.
                if (!_cachedApparati.TryGetValue(bet.ApparatusId, out IApparatus apparatus))
                {
                    apparatus = CreateAndCacheApparatus(bet.ApparatusId);

                    apparatus.Initialize();
                }

                _apparatusHolder.Apparatus = apparatus;

                Apparatus.Activate();

                _eventsAggregator.ApparatusActivated.Raise(apparatus);

                _paylineCellsFactory.MapPaylineCells(Apparatus);

                await _playModeSwitcher.UncoverReelsForModeAsync(Apparatus, bet.SplashId);

                // Disposal during the uncover animation likewise stops the switch before the UI is
                // restored and the flow restarts.
                if (DisposeToken.IsCancellationRequested)
                {
                    return;
                }

                // The state read before the switch is reapplied, except that max-bet tooltip
                // visibility is taken from the current state.
                savedState.MaxBetTooltipState.IsVisible = ActualBottomUiState.MaxBetTooltipState.IsVisible;

                UpdateUiState(savedState);

                _eventsAggregator.ShowBetInfo.Raise();

                StartFlow();
            }
        }


        private IApparatus CreateAndCacheApparatus(int id)
        {
            // The model comes from the machine data by id, and the cache entry for that id is
            // overwritten.
            ApparatusModel model = _slotDataModelsHolder.MachineDataModel.GetApparatus(id);

            IApparatus apparatus = _apparatusFactory.CreateApparatus(model);

            _cachedApparati[id] = apparatus;

            return apparatus;
        }

        private void NavigationStackOnUpdated()
        {
            // Only the most recent navigation entry decides whether spinning continues or pauses.
            ICancallable task = _navigationStack.Last();

            if (task != null)
            {
                // When the side panel button is on top, the spin resumes; any other non-null entry
                // suspends it, unless it is already suspended.
                if (task.NavigationTag == "SidePanelButton")
                {
                    Log.Info("Spin Suspender: Continue");

                    _spinManager.ContinueSpin();

                    return;
                }

                if (!_spinManager.IsSuspended)
                {
                    Log.Info($"Spin Suspender: Suspend on {task.NavigationTag}");

                    _spinManager.SuspendSpin();
                }
            }
        }

        protected override void OnStop()
        {
            DispatchBubblingEvent(ApparatusDeactivatedEvent.Default);

            // Only the currently held apparatus is deactivated; the cached ones are left for
            // OnDispose.
            Apparatus.Deactivate();

            _slotBottomUi.Hide();
            _slotTopUi.Hide();

            // Unsubscribing here mirrors OnStart, so no bet switch or spin suspension runs while
            // the component is stopped.
            _navigationStack.Updated -= NavigationStackOnUpdated;

            _bettingManager.BetChanged -= BettingManagerOnBetChanged;
        }

        protected override void OnDispose()
        {
            foreach (IApparatus apparatus in _cachedApparati.Values)
            {
                apparatus.Dispose();
            }
        }

        /// <summary>
        /// Forwards to the bottom bar; it is also used internally to disable and restore buttons
        /// during a switch.
        /// </summary>
        public void UpdateUiState(BottomUiState state)
        {
            _slotBottomUi.UpdateUiState(state);
        }

        public void UpdateUiState(TopUiState state)
        {
            _slotTopUi.UpdateUiState(state);
        }
    }
}
