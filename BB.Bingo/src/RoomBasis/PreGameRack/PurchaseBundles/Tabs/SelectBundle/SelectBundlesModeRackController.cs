/*
 * Drives the pre-game purchase rack while the player picks a play mode and buys cards. OnStart
 * shows the rack and then takes one of two paths. If the player is already waiting for the round,
 * it goes straight to the wait view. Otherwise it wires up mode navigation and card purchase
 * events, restores the selected mode and pushes a data model to the view. A mode change starts in
 * the view, goes to the provider through SelectMode, and returns as ModeSwitched, where the view
 * animates and events are raised. Buying cards swaps in a WaitRackController. When a round summary
 * completes, the bundle choice is reset and a free-round or unlock step may run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Analytics;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Wait;
using BB.Commands;
using BB.Controllers;
using BB.Features;
using BB.Features.CityFreeRounds;
using BB.Features.Communication.Bff;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.Models.Rewards;
using BB.Features.SelectBundles;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle
{
    internal class SelectBundlesModeRackController : ControllerBase
    {
        private const string CardSelectionText = "Card Selection";
        private const string RoundStartsSoonText = "Round Starts Soon!";

        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        /// <summary>
        /// Assigned in OnInitialize and only called on when the legacy select-bundles
        /// implementation is enabled.
        /// </summary>
        private SelectBundleRackController _selectBundleRackController;
        private readonly IPurchaseBundlesRackModsPresenter _roomModsPresenter;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IBffApi _bffApi;
        private readonly IBingoRoundsEventsProducer _bingoRoundsEventsProducer;
        private readonly IBingoSession _bingoSession;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly IPreGameRackModsProvider _roomModsProvider;
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyFactory;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IPurchaseBundlesInfoAnalytics _purchaseBundlesInfoAnalytics;
        private readonly ISelectBundlesSettings _selectBundlesSettings;

        /// <summary>
        /// Assigned in OnStart, so OnStop and every handler that touches the view expect OnStart to
        /// have run first.
        /// </summary>
        private IPurchaseBundleRackView _purchaseBundleRackView;

        public SelectBundlesModeRackController(BingoEventAggregator eventAggregator,
            ICreateControllerCommand createControllerCommand,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IPurchaseBundlesRackModsPresenter roomModsPresenter,
            ViewContextFactory viewContextFactory,
            IBffApi bffApi,
            IBingoRoundsEventsProducer bingoRoundsEventsProducer,
            IBingoSession bingoSession,
            FreeRoundRewardFacade freeRoundRewardFacade,
            IPreGameRackModsProvider roomModsProvider,
            Func<INetworkExecutionStrategyBuilder> strategyFactory,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ISelectBundlesSettings selectBundlesSettings,
            IPurchaseBundlesInfoAnalytics purchaseBundlesInfoAnalytics)
        {
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _roomModsPresenter = roomModsPresenter;
            _viewContextFactory = viewContextFactory;
            _bffApi = bffApi;
            _bingoRoundsEventsProducer = bingoRoundsEventsProducer;
            _bingoSession = bingoSession;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _roomModsProvider = roomModsProvider;
            _strategyFactory = strategyFactory;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _purchaseBundlesInfoAnalytics = purchaseBundlesInfoAnalytics;
            _selectBundlesSettings = selectBundlesSettings;
        }

        /// <summary>
        /// Read from the session on every access, so each handler sees the current round state
        /// rather than a value cached at start.
        /// </summary>
        private bool IsUserWaitStartRound => _bingoSession.Round.IsUserWaitStartRound;

        protected override void OnInitialize()
        {
            // Both child controllers share this controller's ViewContext and Canvas; only the
            // bundle controller is kept, for the legacy mode updates.
            _selectBundleRackController = _createControllerCommand.CreateAndAddController<SelectBundleRackController>(this,
                null, ViewContext, Canvas);
            _createControllerCommand.CreateAndAddController<SelectBundleRackPurchaseController>(this, null,
                ViewContext, Canvas);
            // Subscribed here and removed only in OnDispose, so free-round notifications arrive
            // even while the controller is stopped; SetDataModelAsync's state check keeps the view
            // untouched in that case.
            _bingoRoundsEventsProducer.Added += OnFreeRoundAdded;
        }

        protected override async void OnStart()
        {
            IPurchaseBundlesBaseView baseView = _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>();
            baseView.ShowInitialWindow();
            _purchaseBundleRackView = baseView.PurchaseBundlesView;
            // The presenter needs the view before SetRoomMods is called further down.
            _roomModsPresenter.SetView(_purchaseBundleRackView);
            _purchaseBundleRackView.RoomInfoButtonClicked += OnRoomInfoButtonClicked;
            _purchaseBundleRackView.Show();

            // These two subscriptions are made before the wait check, so round-summary and mod
            // changes are heard in both paths.
            _eventAggregator.Room.RoundSummary.Completed.Subscribe(OnBingoRoundSummaryCompleted);
            _eventAggregator.Room.PreGameRack.ModsChanged.Subscribe(OnRoomModsChanged);

            // In the waiting path, mode navigation and purchase events are never wired up, and the
            // rack shows only the wait content.
            if (IsUserWaitStartRound)
            {
                StartWaitGame();
                return;
            }

            _purchaseBundleRackView.ModeIncreased += OnModeIncreased;
            _purchaseBundleRackView.ModeDecreased += OnModeDecreased;
            _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
            _eventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _purchaseBundleRackView.SetHeaderText(CardSelectionText);
            _purchaseBundleRackView.ShowButtons();

            PreGameRackModFlags currentRackMods = _roomModsProvider.GetRoomMods();
            _roomModsPresenter.SetRoomMods(currentRackMods);
            // A null DataModel means the view is being filled for the first time; a restart that
            // finds a model already set skips the unlock animation.
            bool canPlayUnlockAnim = _purchaseBundleRackView.DataModel == null;
            int currentModeIndex = GetSelectedModeIndex();
            await SetDataModelAsync(currentModeIndex);

            // The await can outlast a stop, so the method bails out before touching the view
            // again.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            if (canPlayUnlockAnim)
            {
                ProcessUnlockMode();
            }
        }

        protected override void OnStop()
        {
            _purchaseBundleRackView.Hide();
            _purchaseBundleRackView.RoomInfoButtonClicked -= OnRoomInfoButtonClicked;
            _purchaseBundleRackView.ModeIncreased -= OnModeIncreased;
            _purchaseBundleRackView.ModeDecreased -= OnModeDecreased;
            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            _eventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnBingoRoundSummaryCompleted);
            _eventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _eventAggregator.Room.PreGameRack.ModsChanged.Unsubscribe(OnRoomModsChanged);
        }

        protected override void OnDispose()
        {
            _bingoRoundsEventsProducer.Added -= OnFreeRoundAdded;
        }

        /// <summary>
        /// Both directions only ask the provider to switch; the view is animated later in
        /// OnModeSwitched, once the provider reports the change.
        /// </summary>
        private void OnModeIncreased(int index)
        {
            _bffModuleInfoProvider.SelectMode(index);
        }

        private void OnModeDecreased(int index)
        {
            _bffModuleInfoProvider.SelectMode(index);
        }

        /// <summary>
        /// The direction comes from the indices: from 1 to 2 counts as an increase, and an equal or
        /// lower target animates as a decrease.
        /// </summary>
        private async void OnModeSwitched(int from, int to)
        {
            if (IsUserWaitStartRound)
            {
                return;
            }

            ModeModel mode = _bffModuleInfoProvider.CurrentMode;
            bool increased = to > from;

            if (increased)
            {
                _purchaseBundleRackView.IncreaseModeAnimated(to);
            }
            else
            {
                _purchaseBundleRackView.DecreaseModeAnimated(to);
            }

            // The general switch event fires before the legacy update is awaited; the
            // SelectBundles event fires only afterwards.
            _eventAggregator.Room.PurchaseBundlesModeSwitched.Raise(to);
            if (_selectBundlesSettings.IsUseLegacyImplementationOfBcs)
            {
                await _selectBundleRackController.SetModeAsync(mode, true, increased);
                // The controller can be torn down during the await, so the follow-up event is
                // skipped.
                if (IsControllerDead)
                {
                    return;
                }
            }

            _eventAggregator.Room.SelectBundles.ModeSwitched.Raise(ModeChangedModel.GetModeChanged(mode, to, from));
        }

        private void OnRoomInfoButtonClicked()
        {
            _purchaseBundlesInfoAnalytics.ReportClickBcsInfo();
            DispatchBubblingEvent(ShowRoomInfoEvent.Default);
        }

        private async void OnFreeRoundAdded(RewardModel model)
        {
            if (IsUserWaitStartRound)
            {
                return;
            }

            await SelectPageWithFreeRoundAsync();
        }

        /// <summary>
        /// Updates the provider's current mode even when the controller is not Active or Started,
        /// but only then rebuilds the view. The two arrays are built from the same Modes array, so
        /// position i in each refers to the same mode. CurrentMode is read after SetCurrentMode, so
        /// it is the mode just selected.
        /// </summary>
        private async Task SetDataModelAsync(int modelIndex)
        {
            _bffModuleInfoProvider.SetCurrentMode(modelIndex);

            if (State != ControllerState.Active && State != ControllerState.Started)
            {
                return;
            }

            ModeModel prevMode = _bffModuleInfoProvider.CurrentMode;
            ModeModel[] allModes = _bffModuleInfoProvider.Model.Modes;
            _purchaseBundleRackView.DataModel = new ModeProgressDataModel
            {
                ModesStates = allModes.Select(m => m.Availability.Status).ToArray(),
                ModesIds = allModes.Select(m => m.ModeId).ToArray(),
                SelectedPageIndex = modelIndex
            };
            _purchaseBundleRackView.SetModesView();
            if (_selectBundlesSettings.IsUseLegacyImplementationOfBcs)
            {
                await _selectBundleRackController.SetModeAsync(prevMode, false, false);
                if (IsControllerDead)
                {
                    return;
                }
            }

            _eventAggregator.Room.SelectBundles.ModeUpdated.Raise(ModeChangedModel.GetModeUpdated(prevMode, modelIndex));
        }

        /// <summary>
        /// FindIndex returns -1 when no mode is flagged Selected; Math.Max turns that into 0, so
        /// the first mode is the fallback.
        /// </summary>
        private int GetSelectedModeIndex()
        {
            var allModes = _bffModuleInfoProvider.Model.Modes;
            return Math.Max(0, Array.FindIndex(allModes, m => m.Selected));
        }

        /// <summary>
        /// Ignored while waiting for the round; otherwise the mods are applied and a ModeUpdated
        /// event is raised for the current mode.
        /// </summary>
        private void OnRoomModsChanged(PreGameRackModFlags roomMods)
        {
            if (IsUserWaitStartRound)
            {
                return;
            }

            _roomModsPresenter.SetRoomMods(roomMods);
            _eventAggregator.Room.SelectBundles.ModeUpdated.Raise(
                ModeChangedModel.GetModeUpdated(_bffModuleInfoProvider.CurrentMode, GetSelectedModeIndex()));
        }

        private Task SelectPageWithFreeRoundAsync()
        {
            RewardModel roundReward;
            var allModes = _bffModuleInfoProvider.Model.Modes;
            int modeIndex;
            // A free-round reward moves the page only when the config does not ask to keep the
            // selected mode.
            if (!_featuredSystemGameConfigs.FreeRoundModeSwitcherConfig.KeepSelectedMode() &&
                _freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out roundReward))
            {
                // A reward for any mode goes to page 0. A reward tied to a ModeId goes to that
                // mode's index, and an unknown ModeId (-1) also falls back to 0.
                modeIndex = roundReward.Options.ForAnyMode
                    ? 0
                    : Math.Max(0, Array.FindIndex(allModes, m => m.ModeId == roundReward.Options.ModeId));
            }
            else
            {
                modeIndex = GetSelectedModeIndex();
            }

            return SetDataModelAsync(modeIndex);
        }

        private void OnCardsBought()
        {
            StartWaitGame();
        }

        /// <summary>
        /// The purchase count argument is not used; buying only hides the buttons and changes the
        /// header.
        /// </summary>
        private void OnCardsBuying(int _)
        {
            _purchaseBundleRackView.HideButtons();
            _purchaseBundleRackView.SetHeaderText(RoundStartsSoonText);
        }

        /// <summary>
        /// The temporary view context is disposed once the creation await finishes. The wait
        /// controller gets this controller's ViewContext and is drawn into the rack's wait content
        /// holder.
        /// </summary>
        private async void StartWaitGame()
        {
            using (IViewContext viewContext = _viewContextFactory(ViewContext.View, nameof(WaitRackController)))
            {
                await _createControllerCommand.CreateAndAddControllerAsync<WaitRackController, Unit>(
                    this,
                    controller =>
                    {
                        controller.SetViewContext(ViewContext);
                        controller.SetCanvas(_purchaseBundleRackView.WaitRackContentHolder);
                    },
                    viewContext: viewContext
                );
            }
        }

        private async void OnBingoRoundSummaryCompleted()
        {
            // Clears the chosen bundle (-1) and reselects the current mode before the next round's
            // rack is shown.
            _bffModuleInfoProvider.SelectedBundleId = -1;
            _bffModuleInfoProvider.SelectCurrentMode();
            if (_freeRoundRewardFacade.HasFreeRounds(_bingoSession.City.Id))
            {
                await SelectPageWithFreeRoundAsync();
            }

            // Runs after the free-round page switch has been awaited, so the unlock animation
            // plays on the final page.
            ProcessUnlockMode();
        }

        private async void ProcessUnlockMode()
        {
            // The unlock animation is held back while the tutorial is pending.
            if (_bffModuleInfoProvider.Model.NewModeAvailable && !_bffModuleInfoProvider.Model.ShowTutorial)
            {
                _purchaseBundleRackView.PlayUnlockModeAnimation(_bffModuleInfoProvider.Model.NewModeId);
                // The flag is cleared locally before the request so the animation does not replay;
                // the impression is then sent as a silent request that is cancelled with
                // StopToken.
                _bffModuleInfoProvider.Model.NewModeAvailable = false;
                await _strategyFactory().ForSilentRequest().Build()
                    .ExecuteAsync(() => _bffApi.ImpressionNewModeAsync(), StopToken);
            }
        }

    }
}
