/*
 * Drives one bingo room round from server and room events. It subscribes on start and unsubscribes
 * on stop, sends round and user state changes through two state machines, and copies the results
 * into the shared session round model. A round's user data is held in _userRoundModel from the
 * arrival of its config until the round-ended message passes it to a completion child controller,
 * and IsUserRoundStarted gates power-up, good-bingo and round-end handling on that. Both state
 * setters, and several other steps, end in SendRoundUpdate, which bubbles a snapshot of the round
 * up to parent views. A freeze monitor is armed by the first balls seen while the user waits to
 * start, and stopped when the config arrives or the round completes.
 */
using System;
using System.Runtime.CompilerServices;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.Room.Round.Completion;
using BB.Bingo.Room.Round.Statistic;
using BB.Bingo.Room.Round.UserStates;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.CityFreeRounds;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FreezeMonitor;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Logging;
using Monosyne.Scene.Common;
using Monosyne.Utils.Async;

namespace BB.Bingo.Room.Round
{
    internal class BingoRoundModuleController : ModuleControllerBase
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(BingoRoundModuleController), LogCategory.Bingo);


        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly RoundStates.IBingoRoundStateMachine _bingoRoundStateMachine;
        private readonly UserStates.IBingoUserStateMachine _bingoUserStateMachine;
        private readonly IBingoSession _bingoSession;
        private readonly IErrorHandler _errorHandler;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly IBingoBallService _bingoBallService;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        private readonly AmbientContext _ambientContext;
        private readonly IFreezeMonitor _freezeMonitor;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;

        /// <summary>
        /// Per-round user data: built from the round config in SetUserRoundData, and set back to
        /// null in OnRoundEnded once it is handed to the completion controller.
        /// </summary>
        private UserRoundModel _userRoundModel;
        /// <summary>
        /// Keeps the freeze monitor from being started more than once per round: the first ball
        /// batch seen in WaitToStart sets it, and only the Completed round state clears it.
        /// </summary>
        private bool _currentRoundFreezeChecked;
        /// <summary>
        /// Registered in OnInitialize and unregistered in OnDispose, so it lives as long as the
        /// controller and not as long as a single start/stop cycle.
        /// </summary>
        private ObservablePriorityItem<ShowNextTierPriority> _showNextTierPopupPriorityItem;

        public BingoRoundModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator eventAggregator,
            RoundStates.IBingoRoundStateMachine bingoRoundStateMachine,
            UserStates.IBingoUserStateMachine bingoUserStateMachine,
            IBingoSession bingoSession,
            IErrorHandler errorHandler,
            FreeRoundRewardFacade freeRoundRewardFacade,
            IBingoBallService bingoBallService,
            IBingoDataObservableRepository bingoDataObservableRepository,
            IFreezeMonitorSettings freezeMonitorSettings,
            IFreezeMonitorFactory freezeMonitorFactory,
            AmbientContext ambientContext,
            IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _bingoRoundStateMachine = bingoRoundStateMachine;
            _bingoUserStateMachine = bingoUserStateMachine;
            _bingoSession = bingoSession;
            _errorHandler = errorHandler;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _bingoBallService = bingoBallService;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _ambientContext = ambientContext;
            _bingoRoomPriorityService = bingoRoomPriorityService;

            // One monitor serves the controller's whole life, with its timeout taken from
            // RoundConfigReceiveTimeoutMs; monitoring runs from the first balls seen in
            // WaitToStart until the round config arrives or the round completes.
            _freezeMonitor = freezeMonitorFactory.Create(new FreezeMonitorParameters(30034, freezeMonitorSettings.RoundConfigReceiveTimeoutMs));
        }

        /// <summary>
        /// False both when no model is held and when the held model has no config, so every guard
        /// that uses it treats a half-built model as no round.
        /// </summary>
        private bool IsUserRoundStarted => _userRoundModel?.RoundConfig != null;

        #region BingoModuleController Methods

        protected override void OnInitialize()
        {
            _createControllerCommand.CreateAndAddController<BingoRoundStatisticController>(this, null, ViewContext, Canvas);
            _showNextTierPopupPriorityItem = _bingoRoomPriorityService.RegisterItemFor<ShowNextTierPriority>("ShowNextTierPopup", ShowNextTierPriority.Default, true);
            // Initial is the only transition registered from the machine's starting Undefined
            // state, so this must run before any server event moves the user state.
            TrySetUserState(BingoUserState.Initial);
        }

        protected override void OnStart()
        {
            // Subscribe to server events to handle round events that come from the server.
            _bingoBallService.Start();
            _eventAggregator.Service.UserQueued.Subscribe(OnUserQueued);
            _eventAggregator.Service.UserGranted.Subscribe(OnUserGranted);
            _eventAggregator.Service.UserRoundConfigReceived.Subscribe(OnUserRoundConfigReceived);
            _eventAggregator.Service.UserRoundEnded.Subscribe(OnRoundEnded);
            // RoomUpdated, RoundStateChanged and BallsReceived subscribe with replay so that
            // events raised before start still reach these handlers; ClearRoundEventsHistory
            // clears the first two histories when a round completes.
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Service.GoodBingoCalled.Subscribe(OnGoodBingoCalled);
            _eventAggregator.Service.RoundStateChanged.SubscribeWithReplay(OnRoundStateChanged);
            _eventAggregator.Service.BallsReceived.SubscribeWithReplay(OnBallsReceived);

            _eventAggregator.Service.UserWon.Subscribe(OnUserWon);

            _eventAggregator.Room.OnPowerUpFired.Subscribe(OnPowerUpFired);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            // This is the same repository key that SendRoundUpdate reads, so any change to it is
            // pushed out as a new round snapshot.
            _bingoDataObservableRepository.Subscribe("wait_confirm_round_result", OnWaitRoundResultConfirm);

            _freezeMonitor.FreezeDetected += OnFreezeDetected;
        }

        protected override void OnStop()
        {
            _bingoBallService.Stop();
            _eventAggregator.Service.UserQueued.Unsubscribe(OnUserQueued);
            _eventAggregator.Service.UserGranted.Unsubscribe(OnUserGranted);
            _eventAggregator.Service.UserRoundConfigReceived.Unsubscribe(OnUserRoundConfigReceived);
            _eventAggregator.Service.UserRoundEnded.Unsubscribe(OnRoundEnded);
            _eventAggregator.Service.RoundStateChanged.Unsubscribe(OnRoundStateChanged);
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Service.GoodBingoCalled.Unsubscribe(OnGoodBingoCalled);
            _eventAggregator.Service.BallsReceived.Unsubscribe(OnBallsReceived);

            _eventAggregator.Service.UserWon.Unsubscribe(OnUserWon);

            _eventAggregator.Room.OnPowerUpFired.Unsubscribe(OnPowerUpFired);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _eventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
            _bingoDataObservableRepository.Unsubscribe("wait_confirm_round_result", OnWaitRoundResultConfirm);

            _freezeMonitor.FreezeDetected -= OnFreezeDetected;
            // The round id is cleared before the final update, so parents receive one last
            // snapshot after this controller has stopped listening.
            _ambientContext.ClearRoundId();
            SendRoundUpdate();
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_showNextTierPopupPriorityItem);
        }

        #endregion

        #region Event Handling

        #region Server Event Handling

        private void OnRoomUpdated(BingoRoomUpdateDataModel model)
        {
            // NONE carries no round state and is skipped entirely, so it neither moves the state
            // machine nor overwrites the bingo count.
            if (model.GAME_STATUS != BingoRoundState.NONE)
            {
                // The server's winner counter replaces the local count, which OnUserWon raises by
                // one between room updates.
                _bingoSession.Round.BingosCount = model.WINNER_COUNTER;
                TrySetRoundState(model.GAME_STATUS);
            }
        }

        private void OnUserGranted(BingoUserGrantedDataModel model)
        {
            // The purchase id is stored before the state change because TrySetUserState ends in
            // SendRoundUpdate, which reports PurchaseId from the session round.
            _bingoSession.Round.PurchaseId = model.round_purchase_id;
            TrySetUserState(BingoUserState.WaitToStart);
        }

        private void OnUserQueued(BingoRoundUpdateDataModel model)
        {
            // Same order as OnUserGranted; Queued can move on only to WaitToStart when the grant
            // arrives.
            _bingoSession.Round.PurchaseId = model.round_purchase_id;
            TrySetUserState(BingoUserState.Queued);
        }

        private void OnUserRoundConfigReceived(BingoRoundDataModel config)
        {
            // A second config while a round is held is rejected here, and the error is reported
            // inside the check.
            if (!CheckIsUserRoundCanBeStarted(config)) { return; }

            Log.Info($"{nameof(OnUserRoundConfigReceived)}. RoundId: {config.round_id}.");
            // Session round data is reset before the state moves to Available, so the update sent
            // by TrySetUserState already carries the new round id and purchase id.
            SetUserRoundData(config);
            TrySetUserState(BingoUserState.Available);

            _eventAggregator.Room.UserRoundStarting.Raise();
            _eventAggregator.Room.PowerUpsChargerConfigReceived.Raise(new BingoPowerupChargerDataModel(config));
            _eventAggregator.Room.BingoCardsConfigReceived.Raise(config.cards);
            // The top panel hidden here is shown again in OnRoundSummaryCompleted.
            DispatchBubblingEvent(BingoRequestHideTopPanelEvent.Default);
            // The config has arrived, so the wait covered by the freeze monitor is over.
            _freezeMonitor.StopMonitoring();
        }

        private async void OnRoundEnded(BingoRewardsDataModel data)
        {
            // A round end with no held round cannot be completed; it is raised as a room error
            // that records both the client and the rewards round ids for diagnosis.
            if (!IsUserRoundStarted)
            {
                string details = $"Round ended message was received. " +
                                 $"RoundId: client-{_bingoSession.Round.Id} / RewardsRoundId-{data.rewards.round_id}, RefundId: {data.rewards.refund_id}, RoundState: {_bingoSession.Round.State}, UserState: {_bingoSession.Round.UserState}, ExtendedRoundProcessingActive: {_bingoSession.Room.IsExtendedRoundProcessingActive}.";
                _eventAggregator.Room.RoomError.Raise(new BingoGameException(30029, details));
                return;
            }

            Log.Info($"{nameof(OnRoundEnded)}. RoundId: {_bingoSession.Round.Id}.");

            // The model is captured in the parameters and the field is cleared before the await,
            // so IsUserRoundStarted turns false at once and a config for the next round can pass
            // CheckIsUserRoundCanBeStarted while completion is still running.
            var parameters = new RoundCompletionController.Parameters(data, _userRoundModel);
            _userRoundModel = null;

            // The child completion controller is tied to StopToken, so stopping this controller
            // also ends the awaited completion.
            await _createControllerCommand.CreateAndAddControllerAsync<RoundCompletionController, RoundCompletionController.Parameters, RoundCompletionResult>(this, parameters, null, default, ViewContext, Canvas, default,
                StopToken);
        }

        private void OnRoundStateChanged(BingoRoundStateDataModel model)
        {
            // A mismatch is only reported: if the client holds state A and the server says the
            // previous state was B, the error is logged and the move to model.name is still
            // attempted.
            if (model.previousName != _bingoSession.Round.State)
            {
                string details = $"Unmatching state during the transition: previous-[{_bingoSession.Round.State} (client) / {model.previousName} (server)], new-[{model.name}]. " +
                                 $"UserState: {_bingoSession.Round.UserState}, CityId: {_bingoSession.City.Id}, RoundId: {_bingoSession.Round.Id}.";
                _errorHandler.Handle(new ReportableError(30031, details));
            }

            TrySetRoundState(model.name);
            // The count resets only after the transition to Completed, so OnUserWon counts the
            // next round from zero.
            if (model.name == BingoRoundState.Completed)
            {
                _bingoSession.Round.BingosCount = 0;
            }
        }

        private void OnRoundSummaryStarted() => Log.Info($"{nameof(OnRoundSummaryStarted)}: RoundId: {_bingoSession.Round.Id}.");

        private void OnRoundSummaryCompleted()
        {
            Log.Info($"{nameof(OnRoundSummaryCompleted)}: RoundId: {_bingoSession.Round.Id}.");
            DispatchBubblingEvent(BingoRequestShowTopPanelEvent.Default);
            // Returns the user cycle to Initial, which allows a new Queued or WaitToStart for the
            // next round.
            TrySetUserState(BingoUserState.Initial);
        }

        private void OnFreezeDetected()
        {
            // Restart followed by stop leaves the monitor idle; because _currentRoundFreezeChecked
            // stays true, OnBallsReceived does not arm it again until the round reaches Completed.
            _freezeMonitor.RestartMonitoring();
            _freezeMonitor.StopMonitoring();
        }

        #endregion

        #region Client Event Handling

        private void OnPowerUpFired(PowerUpType type)
        {
            // Power-ups fired outside a held round are dropped without an error.
            if (IsUserRoundStarted)
            {
                _userRoundModel.UsedPowerUps.Add(type);
            }
        }

        private void OnGoodBingoCalled(BingoCallResultDataModel model)
        {
            if (IsUserRoundStarted)
            {
                // Counted into the held model, which OnRoundEnded passes to the completion
                // controller.
                _userRoundModel.GoodBingosAmount++;
            }
            else
            {
                // A good bingo with no held round is reported and changes no count.
                _errorHandler.Handle(new ReportableError(30028));
            }
        }

        private void OnWaitRoundResultConfirm()
        {
            // Resends the snapshot so that isBuyInProcessing reflects the new repository value.
            SendRoundUpdate();
        }

        private void OnBallsReceived(BingoBallsDataModel bingoBallsDataModel)
        {
            // Arms the monitor only on the first ball batch while the user waits to start; batches
            // in other user states, or later batches in the same round, leave it as it is.
            if (!_currentRoundFreezeChecked && _bingoUserStateMachine.State == BingoUserState.WaitToStart)
            {
                _currentRoundFreezeChecked = true;
                _freezeMonitor.StartMonitoring();
            }
        }

        private void OnUserWon(BingoUserDataModel model)
        {
            _bingoSession.Round.BingosCount++;
        }

        #endregion

        #endregion

        #region TrySet Methods

        private void TrySetRoundState(BingoRoundState state)
        {
            // Captured only for the log line, because ToState changes the machine's state.
            var previous = _bingoRoundStateMachine.State;

            try
            {
                // If the machine throws BingoGameException, the round-state side effects, the
                // session state and the room event are all skipped, but SendRoundUpdate below
                // still runs.
                _bingoRoundStateMachine.ToState(state);
                Log.Info($"Round state has been updated. From: {previous}, To: {state}.");
                ProcessRoundState(state);
                // The session state is set after ProcessRoundState, so OnRoundStateChanged
                // compares the next server event against the state that was actually accepted.
                _bingoSession.Round.State = state;
                _eventAggregator.Room.RoundStateChanged.Raise(state);

            }
            catch (BingoGameException ex)
            {
                _eventAggregator.Room.RoomError.Raise(ex);
            }

            SendRoundUpdate();
        }

        private void TrySetUserState(BingoUserState state)
        {
            var previous = _bingoUserStateMachine.State;
            try
            {
                // The user machine throws only in hard user-state mode; otherwise it forces the
                // state, and this block always completes.
                _bingoUserStateMachine.ToState(state);
                Log.Info($"User state has been updated. From: {previous}, To: {state}.");
                _bingoSession.Round.UserState = state;
                _eventAggregator.Room.UserStateChanged.Raise(state);
            }
            catch (BingoGameException ex)
            {
                _eventAggregator.Room.RoomError.Raise(ex);
            }

            // Runs on success and failure alike, so parents always receive the current snapshot.
            SendRoundUpdate();
        }

        private void SetUserRoundData(BingoRoundDataModel data)
        {
            _userRoundModel = new UserRoundModel(data);
            _ambientContext.SetRoundId(data.round_id);
            // If a free round reward exists for the city, its InventoryRoundId is used; otherwise
            // the inventory id is 0.
            int inventoryRoundId = _freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out RewardModel reward) ? reward.Options.InventoryRoundId : 0;
            _bingoSession.Round.Reset(data.round_id, inventoryRoundId, data.round_purchase_id);
            SendRoundUpdate();
        }

        private void ProcessRoundState(BingoRoundState state)
        {
            // Completed is the only state with side effects: it clears the replay histories,
            // resets the freeze monitor and allows the next round to arm it again.
            if (state == BingoRoundState.Completed)
            {
                ClearRoundEventsHistory();
                _freezeMonitor.RestartMonitoring();
                _freezeMonitor.StopMonitoring();
                _currentRoundFreezeChecked = false;
            }
        }

        #endregion

        #region Support Methods

        private bool CheckIsUserRoundCanBeStarted(BingoRoundDataModel data)
        {
            // With a round already held, the result is false in both branches; only the kind of
            // error differs.
            if (IsUserRoundStarted)
            {
                string details = $"Current model: [{_userRoundModel.RoundConfig}], new model: [{data}]. RoundId: {_bingoSession.Round.Id}.";
                // For example, if round 5 is held and round 5 arrives again, only a reportable
                // error is raised; if round 6 arrives, a BingoGameException is raised as a room
                // error.
                if (_userRoundModel.RoundConfig.round_id == data.round_id)
                {
                    // OnUserRoundConfigReceived вызывается 2 раза для одного и того же раунда
                    var reportableError = new ReportableError(30016, details);
                    _errorHandler.Handle(reportableError);
                }
                else
                {
                    var exception = new BingoGameException(30010, details);
                    _eventAggregator.Room.RoomError.Raise(exception);
                }

                return false;
            }

            return true;
        }

        private void ClearRoundEventsHistory()
        {
            // Clears the replay histories so that later SubscribeWithReplay subscribers do not get
            // the finished round's states.
            _eventAggregator.Service.RoundStateChanged.Clear();
            _eventAggregator.Service.RoomUpdated.Clear();
            _eventAggregator.Room.RoundStateChanged.Clear();
        }

        private void SendRoundUpdate()
        {
            RoundModel roundModel = _bingoSession.Round;
            RoomModel roomModel = _bingoSession.Room;

            // An extra round counts as active exactly while the user state is Available.
            bool isExtraRoundActive = roundModel.UserState == BingoUserState.Available;
            bool isUserWaitStartRound = roundModel.IsUserWaitStartRound;
            // The room flag is reported only while the user is waiting or playing: with the room
            // flag set and the user in Initial, the value sent is false.
            bool isExtendedRoundProcessingActive = roomModel.IsExtendedRoundProcessingActive && (isUserWaitStartRound || isExtraRoundActive);
            // A missing key and a false value both give false.
            bool isBuyInProcessing = _bingoDataObservableRepository.TryGetValue("wait_confirm_round_result", out ObservableItem<bool> confirmResultItem) && confirmResultItem.Value;
            RoundInfo roundInfo = new RoundInfo(isExtraRoundActive,
                isUserWaitStartRound,
                isBuyInProcessing,
                roundModel.InventoryId,
                roundModel.PurchaseId,
                isExtendedRoundProcessingActive);
            DispatchBubblingEvent(new BingoGameStateChanged(roundInfo));
        }

        #endregion
    }
}
