/*
 * Runs one bingo city visit from loading to leaving the room. On initialize it creates a preloader
 * controller. On start it links a city cancellation source to the stop token, adds the room layout
 * view to the canvas, waits for the preloader's result and adds the preloader. A successful
 * preloader result stores the room data and bubbles CityLoadedEvent; any other result completes
 * this controller straight away. A later ProceedToRoomEvent uses the stored room data to register
 * a bingo session, start the room controller and complete with the room's result. Exit, reload and
 * slots-map events cancel the city token and complete early.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.City.Common.Events;
using BB.Bingo.City.Common.Results;
using BB.Bingo.City.ErrorHandler;
using BB.Bingo.City.Preloader;
using BB.Bingo.Common.Session;
using BB.Bingo.Room;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.Communication;
using BB.Features.Communication.City.Model;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Logging;
using EventStream;
using Ioc;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.City
{
    public class BingoCityController : ControllerWithResultBase<BingoGameResultBase>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BingoCityController", LogCategory.Bingo);

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IContainer _container;
        /// <summary>
        /// Turns a RoomModel into the session that RegisterBingoSession puts into the container.
        /// </summary>
        private readonly Func<RoomModel, BingoSession> _bingoSessionFactory;
        private readonly IBingoErrorHandler _bingoErrorHandler;
        private readonly IErrorHandler _errorHandler;
        private readonly IEventStream _eventStream;
        private readonly CityConnectParameters _parameters;
        private readonly GameSession _gameSession;

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private BingoPreloaderController _preloaderController;
        /// <summary>
        /// Created in OnStart and linked to StopToken, so stopping this controller also cancels it.
        /// Exit, reload and slots-map events cancel it directly, and its token goes to the room
        /// controller, so those events also cancel room creation and the running room.
        /// </summary>
        private CancellationTokenSource _cityTokenSource;
        /// <summary>
        /// Set only when the preloader completes successfully. OnProceedToRoomEvent reads it to
        /// build the session and room parameters, and the error handlers read the room name from
        /// it.
        /// </summary>
        private SelectRoomResponse _roomData;

        public BingoCityController(CityConnectParameters parameters,
            GameSession gameSession,
            ICreateControllerCommand createControllerCommand,
            IContainer container,
            Func<RoomModel, BingoSession> bingoSessionFactory,
            IBingoErrorHandler bingoErrorHandler,
            IErrorHandler errorHandler,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IEventStream eventStream)
        {
            _parameters = parameters;
            _gameSession = gameSession;
            _createControllerCommand = createControllerCommand;
            _container = container;
            _bingoSessionFactory = bingoSessionFactory;
            _bingoErrorHandler = bingoErrorHandler;
            _errorHandler = errorHandler;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventStream = eventStream;
        }

        #region LifecycleMethods
        protected override void OnInitialize()
        {
            // Only created here. It is added as a child in OnStart, after its result handler is
            // attached.
            _preloaderController = _createControllerCommand.CreateController<BingoPreloaderController, CityConnectParameters>(
                _parameters,
                null,
                ViewContext,
                Canvas);
        }

        protected override void OnStart()
        {
            // A linked source lets events cancel city work without stopping the controller, while
            // a stop still reaches everything that holds this token.
            _cityTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            Canvas.AddChild(_bingoRoomLayoutView);

            // The handler is attached first, so it is in place by the time the preloader is added.
            this.WaitForResult(_preloaderController.Result, OnPreloaderResultAsync);
            AddController(_preloaderController);
        }

        protected override void OnStop()
        {
            // Only detaches the shared layout view; the view is disposed later in OnDispose.
            Canvas.RemoveChild(_bingoRoomLayoutView);
        }

        protected override void OnDispose()
        {
            // The module registers this view as externally owned, so its disposal happens here.
            _bingoRoomLayoutView.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Both exit events share one path: cancel city work and report a cancelled game.
                case ExitCityEvent _:
                case BingoExitRequestedEvent _:
                    // Cancel comes before Complete, so any room creation or room still using the
                    // city token is cancelled first.
                    _cityTokenSource.Cancel();
                    Complete(BingoGameCancelledResult.Default);
                    return true;

                case ProceedToRoomEvent _:
                    OnProceedToRoomEvent();
                    return true;

                // The reload result carries the game mode from the event, so the caller can reload
                // in the same mode.
                case BingoReloadEvent reloadEvent:
                    _cityTokenSource.Cancel();
                    Complete(new BingoGameReloadResult(reloadEvent.GameMode));
                    return true;

                case ReturnToSlotsMapEvent _:
                    _cityTokenSource.Cancel();
                    Complete(BingoGameToSlotsMapResult.Default);
                    return true;

                default:
                    // Returning true marks the event as handled here. Any other event goes to the
                    // base controller.
                    return base.HandleEvent(e);
            }
        }

        /// <summary>
        /// Moves from the loaded city into its room and finishes this controller with whatever
        /// result the room returns.
        /// </summary>
        private async void OnProceedToRoomEvent()
        {
            // Records the city id from the selected room as the last played bingo city in the game
            // info.
            _gameSession.GameInfo.LastPlayedBingoCityId = _roomData.city_id;

            // The session is registered before the room controller is created, so it is in the
            // container when the room resolves its dependencies.
            RegisterBingoSession(_roomData);

            var roomParams = new BingoRoomController.Parameters(_roomData.city_modules, _cityTokenSource.Token);

            var roomResult = await _createControllerCommand.CreateAndAddControllerAsync<BingoRoomController,
                BingoRoomController.Parameters, BingoGameResultBase>(this, roomParams, null, () =>
            {
                // Removes the preloader as part of bringing up the room, so the city loader stays
                // visible until then.
                RemoveController(_preloaderController, true);
            }, null, null, null, _cityTokenSource.Token, OverlaySettings.NoOverlay);

            // A room that did not complete, for example after the city token was cancelled, counts
            // as a cancelled game.
            var result = roomResult.IsCompleted ? roomResult.Result : BingoGameCancelledResult.Default;

            // Error reporting and dialogs finish before Complete hands the result upward.
            await HandleBingoRoomResultAsync(result);

            Complete(result);
        }
        #endregion

        #region PreloaderResult

        private async Task OnPreloaderResultAsync(BingoPreloaderResult result)
        {
            Log.Info($"Room loaded. Result: {result.GetType().Name}.");

            // Awaited before the switch, so a fault's error handling finishes before Complete
            // runs.
            await HandlePreloaderResultAsync(result);

            switch (result)
            {
                case BingoPreloaderCompletedResult completedResult:
                    _roomData = completedResult.RoomData;
                    // The controller does not complete here; it stays alive until a
                    // ProceedToRoomEvent or an exit event arrives.
                    DispatchBubblingEvent(CityLoadedEvent.Default);
                    break;
                case BingoPreloaderReconnectResult reconnectResult:
                    // The reconnect result copies the actual, new and old city and the friend id
                    // from the room response.
                    Complete(new BingoGameReconnectResult(
                        reconnectResult.RoomData.actual_city,
                        reconnectResult.RoomData.new_city,
                        reconnectResult.RoomData.old_city,
                        reconnectResult.RoomData.friend_id));
                    break;
                case BingoPreloaderFaultResult faultResult:
                    Complete(new BingoGameFaultResult(faultResult.Exception, faultResult.Code));
                    break;
                // Blocked and cancelled preloader results both end up here and become a cancelled
                // game.
                default:
                    Complete(BingoGameCancelledResult.Default);
                    break;
            }
        }

        private async Task HandlePreloaderResultAsync(BingoPreloaderResult result)
        {
            var gameName = _roomData?.room_name;

            // Only fault results get any handling; every other result passes through untouched.
            switch (result)
            {
                case BingoPreloaderFaultResult faultResult:
                    await _bingoErrorHandler.HandleAsync(faultResult.Code, faultResult.Exception, gameName, ViewContext, StopToken);
                    break;
            }
        }

        #endregion

        #region RoomResult

        private async Task HandleBingoRoomResultAsync(BingoGameResultBase result)
        {
            var roomName = _roomData?.room_name;

            // Result types not listed here, such as cancelled or slots-map results, get no
            // handling and go straight to Complete in the caller.
            switch (result)
            {
                case BingoGameFaultResult faultResult:
                    // Reports the fault to the general error handler first, then waits for the
                    // bingo error handler using the fault's own code.
                    _errorHandler.Handle(new ReportableError(693, "Room fault", faultResult.Exception));
                    await _bingoErrorHandler.HandleAsync(faultResult.Code, faultResult.Exception, roomName, ViewContext, StopToken);
                    break;
                case BingoGameDisconnectedResult disconnectedResult:
                    // A disconnect is only reported; no bingo error handling is awaited.
                    _errorHandler.Handle(new ReportableError(693, $"Room disconnected. Reason: {disconnectedResult.Reason}", disconnectedResult.Exception));
                    break;
                case BingoGameReloadResult reloadResult:
                    _errorHandler.Handle(new ReportableError(693, "Room reload", reloadResult.Exception));
#pragma warning disable 4014
                    // The send is not awaited, so the method goes on to error handling without
                    // waiting for the event to be delivered.
                    _eventStream.SendAsync(GeneratedEvents.ROOM_RELOAD());
#pragma warning restore 4014
                    // The bingo error handler runs only when the reload carries an exception; it
                    // uses that exception's ErrorCode.
                    if (reloadResult.Exception != null)
                    {
                        await _bingoErrorHandler.HandleAsync(reloadResult.Exception.ErrorCode, reloadResult.Exception, roomName, ViewContext, StopToken);
                    }

                    break;
            }
        }

        #endregion
        #region Support

        private void RegisterBingoSession(SelectRoomResponse data)
        {
            // Copies the room fields from the server response into the model the session factory
            // needs.
            var roomModel = new RoomModel
            {
                CityId = data.city_id,
                RoomName = data.room_name,
                IsNewSegment = data.newSegment,
                GameType = data.gameType,
                AccessToken = data.accessToken,
                IsV2ProtocolEnabled = data.enable_V2_round_protocol
            };

            var session = _bingoSessionFactory.Invoke(roomModel);
            // Registers the new session as the IBingoSession instance, so later resolutions in
            // this container get it.
            _container.Update(builder => builder.RegisterInstance<IBingoSession>(session));
        }

        #endregion
    }
}
