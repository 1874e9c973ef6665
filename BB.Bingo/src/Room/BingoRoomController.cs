/*
 * Runs one bingo room as a controller that finishes with a BingoGameResultBase. On initialize it
 * creates a child RoomModulesController from the city module data. Once that child reports
 * BingoRoomModulesLoaded, it runs a prioritized start flow: instrumentation, back music,
 * free-round reward claim and promos. Starting registers music playback and subscribes to room
 * reload and room error events, and stopping undoes both, then runs a direct stop sequence. The
 * room ends through Complete with a result chosen by cause: round completed, exit requested,
 * server reload or room error; a reload raised mid-round is deferred into the end-round flow.
 */
using BB.Bingo.City.Common.Events;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Modules;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Infra.Coordinators;
using BB.Features.LoadingMonitoring;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using EventStream;
using Ioc;
using Monosyne;
using System.Threading.Tasks;
using static XLog.LogManager;
using ILogger = XLog.Logger;
using LogCategory = BB.Logging.LogCategory;

namespace BB.Bingo.Room
{
    /// <summary>
    /// The concrete BingoGameResultBase subclass passed to Complete tells the caller why the room
    /// closed: completed, cancelled, reload or fault.
    /// </summary>
    internal class BingoRoomController : ControllerWithResultBase<BingoGameResultBase>
    {
        private static readonly ILogger Log = Default.GetLogger("BingoRoomController", LogCategory.Bingo);

        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IRewardsManager _rewardsManager;
        private readonly IBingoRoomPromosService _bingoRoomPromosService;
        private readonly IBingoRoomFlowBuilder _roomFlowBuilder;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IEventStream _eventStream;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        /// <summary>
        /// Supplies the modules data handed to the child controller in OnInitialize, and is written
        /// into the initialize and dispose log lines.
        /// </summary>
        private readonly Parameters _parameters;

        /// <summary>
        /// Holds the registration from OnStart so that OnStop unregisters that same playback; it
        /// stays null until OnStart runs.
        /// </summary>
        private IMusicPlaybackRegistration _musicPlaybackRegistration;
        /// <summary>
        /// Created in OnInitialize and wrapped in BingoRoomFlowContext for the start flow, so the
        /// start flow must not run before initialization.
        /// </summary>
        private ControllerBase _modulesController;


        /// <summary>
        /// Inputs fixed at construction; ModulesData becomes RoomModulesController.Parameters in
        /// OnInitialize.
        /// </summary>
        public class Parameters
        {
            public readonly CityModuleDto ModulesData;
            public readonly System.Threading.CancellationToken CityStopToken;

            public Parameters(CityModuleDto modulesData, System.Threading.CancellationToken cityStopToken)
            {
                ModulesData = modulesData;
                CityStopToken = cityStopToken;
            }


            public override string ToString()
            {
                return new Utils.ClassDescriptionBuilder().Build();
            }
        }


        public BingoRoomController(
            Parameters parameters,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IRewardsManager rewardsManager,
            IBingoRoomPromosService bingoRoomPromosService,
            IBingoRoomFlowBuilder roomFlowBuilder,
            ICreateControllerCommand createControllerCommand,
            IMusicCoordinator musicCoordinator,
            IEventStream eventStream,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _bingoSession = bingoSession;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _bingoRoomPromosService = bingoRoomPromosService;
            _roomFlowBuilder = roomFlowBuilder;
            _createControllerCommand = createControllerCommand;
            _musicCoordinator = musicCoordinator;
            _eventStream = eventStream;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _rewardsManager = rewardsManager;
            _eventAggregator = eventAggregator;
            _parameters = parameters;
        }


        protected override void OnInitialize()
        {
            var modulesParameters = new RoomModulesController.Parameters(_parameters.ModulesData);
            _modulesController =
                _createControllerCommand.CreateAndAddController<RoomModulesController, RoomModulesController.Parameters>(
                    this,
                    modulesParameters,
                    prepareAction: null,
                    ViewContext,
                    Canvas);

            Log.Info($"Room '{_bingoSession.Room.RoomName}' was initialized. Parameters: {_parameters}");
        }

        protected override void OnDispose()
        {
            Log.Info($"Room '{_bingoSession.Room.RoomName}' was disposed. Parameters: {_parameters}");
        }

        protected override void OnStart()
        {
            var info = _bingoSession.City;
            Log.Info($"Opened {info.Type}. (CityName: {info.Name}, CityId: {info.Id}, CityPrefix: {info.Prefix})");
            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(_bingoRoomSoundsPlayer);

            // Subscribed here and removed with the same handlers in OnStop, so reload and error
            // events reach this controller between start and stop.
            _eventAggregator.Service.RoomReloadRequired.Subscribe(OnRoomReloadRequired);
            _eventAggregator.Room.RoomError.Subscribe(OnRoomError);
            // Tells controllers up the chain the room's extended-round flag, game id and room name
            // each time the room starts.
            DispatchBingoRoomInfoChangedEvent();
        }

        protected override void OnStop()
        {
            var info = _bingoSession.City;
            Log.Info($"Closed {info.Type}. (CityName: {info.Name}, CityId: {info.Id}, CityPrefix: {info.Prefix})");
            _musicCoordinator.Unregister(_musicPlaybackRegistration);

            _eventAggregator.Service.RoomReloadRequired.Unsubscribe(OnRoomReloadRequired);
            _eventAggregator.Room.RoomError.Unsubscribe(OnRoomError);

            // Runs after the handlers are removed, so the stop steps cannot reach
            // OnRoomReloadRequired or OnRoomError through these subscriptions.
            RunRoomStopFlow();
        }

        /// <summary>
        /// Returns true for the three room events it consumes and passes every other event to the
        /// base class. The start flow waits for BingoRoomModulesLoaded, so it runs after the child
        /// modules report they are loaded.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case BingoRoomCompletedEvent ev:
                    Complete(ev.Result);
                    return true;
                case BingoRoomModulesLoaded ev:
                    HandleAsyncEvent(ev, _ => OnModulesLoadedAsync());
                    return true;
                case BingoExitRequestedEvent ev:
                    // The forfeit work is tied to the callback event carried by the exit request.
                    // Complete with the cancelled result is called as soon as HandleAsyncEvent
                    // returns; this method does not await the forfeit task itself.
                    HandleAsyncEvent(ev.CallbackEvent, _ => OnRoomExitRequeredAsync());
                    Complete(BingoGameCancelledResult.Default);
                    return true;
            }

            return base.HandleEvent(e);
        }

        private Task OnModulesLoadedAsync()
        {
            return RunRoomStartFlowAsync(StopToken);
        }


        /// <summary>
        /// Ends the room with a reload result that carries error code 107 and the
        /// server-termination reason. If the user is already at RoundEnd, the room closes at once.
        /// Otherwise CloseCity is added as a step of the end-round flow at RoomReload priority, so
        /// the close happens when that flow runs rather than interrupting the round.
        /// </summary>
        private void OnRoomReloadRequired(RoomReloadModel model)
        {
            const string Reason = "Terminate by server";
            const int ErrorCode = 107;

            void CloseCity() => Complete(new BingoGameReloadResult(BingoGameMode.Normal,
                new BingoGameException(ErrorCode, Reason)));

            if (_bingoSession.Round.UserState == BingoUserState.RoundEnd)
            {
                CloseCity();
            }
            else
            {
                _roomFlowBuilder.EndRoundFlowBuilder.WithVoid(
                    (c, t) => CloseCity(),
                    EndRoundFlowStepPriority.RoomReload);
            }
        }

        private async Task OnRoomExitRequeredAsync()
        {
            // The closing event goes out before the forfeit check, so listeners see the room
            // closing even when no message is sent.
            DispatchDivingEvent(RoomClosingEvent.Default);

            // Cards are forfeited when the round has started, or when the user is waiting for the
            // next round while extended round processing is active. For example, a user who is
            // waiting while extended processing is off leaves without sending anything.
            if (_bingoSession.Round.UserState == BingoUserState.RoundStart ||
                (_bingoSession.Round.IsUserWaitStartRound && _bingoSession.Room.IsExtendedRoundProcessingActive))
            {
                await _bingoRoomCommunicationService.SendAsync("FORFEIT_CARDS");
            }
        }

        /// <summary>
        /// Each step is added with a priority value that places it in the start flow, and the two
        /// instrumentation steps share one priority. The flow is built with StopToken and a context
        /// that wraps the modules controller, and the caller gets the task from RunAsync.
        /// </summary>
        private Task RunRoomStartFlowAsync(System.Threading.CancellationToken token)
        {
            return _roomFlowBuilder.RoomStartFlowBuilder
                .WithVoid(
                    (c, t) => { _eventStream.SendAsync(GeneratedEvents.CITY_OPENED((float)Time.SinceAppStart.TotalSeconds)); },
                    RoomShowFlowStepPriority.SendCityOpenedInstrumentationEvent)
                .WithVoid(
                    (c, t) => { FeaturesLoadingMonitoringHelper.TrackFeatureOpened("open_city", Canvas, _loadingMonitoringEventAggregator); },
                    RoomShowFlowStepPriority.SendCityOpenedInstrumentationEvent)
                .WithVoid(
                    (c, t) => { _bingoRoomSoundsPlayer.StartRoomBackMusic(); },
                    RoomShowFlowStepPriority.StartRoomBackMusic)
                .WithVoid(
                    (c, t) => { _rewardsManager.ClaimAll(RewardType.FreeRoundProgress); },
                    RoomShowFlowStepPriority.ClaimFreeRoundRewards)
                .WithVoid(
                    (c, t) => { _bingoRoomPromosService.Start(); },
                    RoomShowFlowStepPriority.StartRoomPromoService)
                .Build("StartRoomFlow", new BingoRoomFlowContext(_modulesController), StopToken)
                .RunAsync();
        }

        private void RunRoomStopFlow()
        {
            // Mirrors the start flow's reward, promo and music steps, but runs them directly and
            // synchronously rather than through the flow builder. The reward types to claim come
            // from BingoRoomConstants.RewardsToClaimOnRoomExit.
            _rewardsManager.ClaimAll(BingoRoomConstants.RewardsToClaimOnRoomExit);
            _bingoRoomPromosService.Stop();
            _bingoRoomSoundsPlayer.StopRoomBackMusic();
        }

        private void OnRoomError(BingoGameException ex)
        {
            Log.Error($"OnRoomError. ErrorCode: {ex.ErrorCode}, Message: {ex.Message}.");

            // An error with this code ends the room with a reload result instead of a fault. Any
            // other code, for example 500, becomes a BingoGameFaultResult that carries that same
            // code.
            const int NativePlatformsClosedException = 30033;
            if (ex.ErrorCode == NativePlatformsClosedException)
            {
                Complete(new BingoGameReloadResult(BingoGameMode.Normal, ex));
                return;
            }

            Complete(new BingoGameFaultResult(ex, ex.ErrorCode));
        }

        private void DispatchBingoRoomInfoChangedEvent()
        {
            var bingoRoomInfoChangedEvent = new BingoRoomInfoChanged(_bingoSession.Room.IsExtendedRoundProcessingActive,
                _bingoSession.Room.GameId, _bingoSession.Room.RoomName);

            DispatchBubblingEvent(bingoRoomInfoChangedEvent);
        }
    }
}
