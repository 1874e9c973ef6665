/*
 * Registers and implements the Core module that connects to the bingo room server. Load registers
 * a bootstrapper for the info provider and defers the controller factory and controller
 * registrations to LoadAtBootstrap. The controller connects during OnLoadAsync, copies the
 * returned room data into the session's RoomModel and announces the change. While started, it
 * keeps the room id in the ambient context and turns unexpected disconnects and service errors
 * into BingoRoomCompletedEvent results that bubble up to its parents.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.City.Common.Events;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.NetworkCommunication.Common;
using BB.Controllers;
using BB.Features.CityConnectionLost;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling;
using BB.Logging;
using BB.Messaging;
using Core;
using Ioc;
using XLog;

namespace BB.Bingo.Room.NetworkCommunication
{
    internal class NetCommunicationModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<NetCommunicationInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // Registered both as itself and as IModuleCollector, with one instance per lifetime
            // scope tagged "Bingo".
            builder.Register<NetCommunicationInfoProvider>().AsSelf().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<NetCommunicationModuleController, NetCommunicationInfoProvider>>();
            builder.RegisterController<NetCommunicationModuleController>();
        }
    }

    internal class NetCommunicationModuleController : ModuleControllerBase
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(NetCommunicationModuleController), LogCategory.Bingo);

        private readonly AmbientContext _ambientContext;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly RoomModel _room;
        private readonly Round.Common.Models.RoundModel _round;

        public NetCommunicationModuleController(IBingoSession bingoSession, AmbientContext ambientContext, IBingoRoomCommunicationService bingoRoomCommunicationService)
        {
            _ambientContext = ambientContext;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            // The room and round models come from the session; SetRoomData later writes into this
            // same RoomModel.
            _room = bingoSession.Room;
            _round = bingoSession.Round;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // Cancellation before connecting returns quietly, without an exception.
            if (token.IsCancellationRequested)
            {
                return;
            }

            var settings = new RoomConnectionSettings(_room.GameType, _room.AccessToken, _room.IsV2ProtocolEnabled);
            await ConnectToRoomAsync(settings, token);
        }

        protected override void OnStart()
        {
            // Loading has already connected and set RoomId by the time Start runs, so the id can
            // be logged and stored in the ambient context.
            Log.Info($"Connected to room. Id: {_room.RoomId})");
            _ambientContext.SetRoomId(_room.RoomId);
            // Handlers are attached only between start and stop, so failures during loading
            // surface through exceptions from ConnectToRoomAsync rather than through these
            // handlers.
            _bingoRoomCommunicationService.Disconnected += OnDisconnected;
            _bingoRoomCommunicationService.ErrorOccurred += OnBingoRoomCommunicationErrorOccurred;
        }

        protected override void OnStop()
        {
            _ambientContext.ClearRoomId();
            _bingoRoomCommunicationService.Disconnected -= OnDisconnected;
            _bingoRoomCommunicationService.ErrorOccurred -= OnBingoRoomCommunicationErrorOccurred;
        }

        protected override void OnDispose()
        {
        }

        private void OnDisconnected(MessagingDisconnectedEventArgs args)
        {
            // Graceful disconnects are ignored; any other disconnect ends the room with
            // FiredFromDedicatedRoom.
            if (!args.Graceful)
            {
                var result = new BingoGameDisconnectedResult(DisconnectReason.FiredFromDedicatedRoom, args.Exception);
                DispatchBubblingEvent(new BingoRoomCompletedEvent(result));
            }
        }

        private void OnBingoRoomCommunicationErrorOccurred(BingoServiceException ex)
        {
            Log.Error($"OnBingoRoomCommunicationErrorOccurred. ErrorCode: {ex.ErrorCode}.");
            // For error code 101, the disconnect reason comes from the round's user state, and
            // states outside the six that NetCommunicationUtils handles throw. Every other code
            // ends the room as a fault result.
            if (ex.ErrorCode == 101)
            {
                var result = new BingoGameDisconnectedResult(NetCommunicationUtils.GetPossibleDisconnectReasonByUserState(_round.UserState), ex);
                DispatchBubblingEvent(new BingoRoomCompletedEvent(result));
            }
            else
            {
                var result = new BingoGameFaultResult(ex);
                DispatchBubblingEvent(new BingoRoomCompletedEvent(result));
            }
        }

        private async Task ConnectToRoomAsync(RoomConnectionSettings settings, CancellationToken token)
        {
            var operationResult = await _bingoRoomCommunicationService.ConnectAsync(settings, ViewContext, token);
            // On cancellation, the room data is not applied and no exception is thrown.
            if (operationResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            var res = operationResult.Result;
            if (!res.IsSuccessful)
            {
                // Throws a BingoGameException when the exception type has a mapped code. Other
                // failures, including a null exception, throw without applying room data.
                if (res.Exception is MessagingException messagingEx
                    && Errors.MessagingErrorCodesMap.TryGetValue(messagingEx.ErrorType, out var code))
                {
                    throw new BingoGameException(
                        code,
                        $"Connection error. game: {_room.GameType}, v2ProtocolEnabled: {_room.IsV2ProtocolEnabled}. Exception: {messagingEx}",
                        messagingEx);
                }

                throw new BingoGameException(
                    BingoGameExceptionType.CommunicationGeneralError,
                    $"Connection error. game: {_room.GameType}, v2ProtocolEnabled: {_room.IsV2ProtocolEnabled}. Exception: {res.Exception}",
                    res.Exception);
            }

            SetRoomData(res.RoomData);
        }

        private void SetRoomData(RoomDataModel data)
        {
            _room.RoomId = data.room_id;
            _room.GameId = data.game_id;
            _room.RoomName = data.room_name;
            _room.IsExtendedRoundProcessingActive = data.new_round_processing;
            // Dispatched only after every field is written, so listeners read the updated
            // RoomModel.
            DispatchBubblingEvent(new BingoRoomInfoChanged(_room.IsExtendedRoundProcessingActive, _room.GameId, _room.RoomName));
        }
    }
}
