/*
 * Slot-machine game on top of GameController. OnInitialize opens an IoC scope named "Slot" loaded
 * with the slot modules, then builds the side panel, tournament service, top panel and a
 * SlotCityController resolved from that scope. OnStart records the city in the ambient context and
 * scene holder, sends an open-slot tracking event, and waits for the city controller's result,
 * which OnSlotResultAsync maps to a game result. Each completion goes through CompleteAndTrack,
 * which reports the result text and elapsed seconds first.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BB.App.Games;
using BB.App.Map;
using BB.Controllers;
using BB.Features.BingoPoints.Commands;
using BB.Features.City.Events;
using BB.Features.Communication.City;
using BB.Features.Composition.Infra;
using BB.Features.DailyTournaments;
using BB.Features.DeepLinks.Common;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.GiftCenter;
using BB.Features.Store.Commands;
using BB.Features.Utils;
using BB.Features.VipChat.Commands;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Controllers.Parameters;
using static BB.Slots.Common.Controllers.SlotCityController;
using BB.Slots.Composition;
using BB.Features.GameStates;
using Ioc;
using Monosyne;
using EventStream;

namespace BB.App.Games
{
    public class SlotsGameController : GameController<SlotsGameControllerParameters>
    {
        private readonly ISceneHolder _sceneHolder;
        private readonly AmbientContext _ambientContext;
        private readonly IErrorHandler _errorHandler;
        private IContainer _gameScope;
        private SlotCityController _cityController;

        public SlotsGameController(
            Game game,
            SlotsGameControllerParameters parameters,
            IContainer container,
            IDeepLinksHandler deepLinksHandler,
            IControllerFactory controllerFactory,
            ISceneHolder sceneHolder,
            ViewContextFactory viewContextFactory,
            IOpenStoreCommand openStoreCommand,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IOpenBingoPointsCommand openBingoPointsCommand,
            IEventStream eventStream,
            AmbientContext ambientContext,
            IGameStateManager gameStateManager,
            IOpenVipChatCommand openVipChatCommand,
            IErrorHandler errorHandler)
            : base(
            game,
            parameters,
            deepLinksHandler,
            container,
            controllerFactory,
            viewContextFactory,
            openStoreCommand,
            openGiftCenterCommand,
            openBingoPointsCommand,
            eventStream,
            gameStateManager,
            openVipChatCommand)
        {
            _sceneHolder = sceneHolder;
            _ambientContext = ambientContext;
            _errorHandler = errorHandler;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Every module in SlotModules registers into this scope; OnDispose disposes it.
            _gameScope = Container.OpenScope("Slot", builder =>
            {
                var slotModules = new SlotModules();
                foreach (var module in slotModules.Modules)
                {
                    module.Load(builder);
                }
            });

            int cityId = Params.CityConnectionSettings.CityId;

            // These helpers need the canvases and GameViewContext that base.OnInitialize just
            // created.
            InitializeSidePanel();
            InitializeTournamentServiceController();
            AddTopPanelController();

            // Passing _gameScope to the factory lets the city controller draw on the slot
            // registrations, unlike the panels above.
            _cityController = ControllerFactory
                .CreateEx<SlotCityController, SlotCityControllerParams>(
                    new SlotCityControllerParams
                    {
                        CityId = cityId,
                        JoinSource = Params.CityConnectionSettings.JoinSource,
                        JoinUserId = Params.CityConnectionSettings.JoinUserId
                    }, _gameScope
                )
                .WithContext(GameViewContext)
                .WithCanvas(GameCanvas)
                .Build();
            AddController(_cityController);
        }

        protected override void OnStart()
        {
            _ambientContext.SetCityId(Params.CityConnectionSettings.CityId);
            EventStream.SendAsync(GeneratedEvents.OPEN_SLOT(Params.CityConnectionSettings.JoinSource));

            // Base OnStart sets StartupRealTime before its first await, so CompleteAndTrack
            // measures durations from here.
            base.OnStart();
            _sceneHolder.Scene = SceneType.Slot;
            _sceneHolder.RefId = Params.CityConnectionSettings.CityId.ToString(CultureInfo.InvariantCulture);

            // The city controller's result is handed to OnSlotResultAsync.
            this.WaitForResult(_cityController, OnSlotResultAsync);
        }

        protected override void OnDispose()
        {
            // The top panel and slot scope are released before base.OnDispose disposes the
            // canvases.
            RemoveTopPanelController();

            _gameScope.Dispose();

            base.OnDispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Entering the game hides the menu button and returns false without calling
            // base.HandleEvent.
            if (e is Events.GameEnteredEvent)
            {
                SidePanelController.DispatchDivingEvent(HideMenuButtonEvent.Default);
                return false;
            }
            // There is no return here, so the event falls through to the remaining checks and
            // base.HandleEvent.
            if (e is Slots.Common.Controllers.Events.MachineReadyEvent)
            {
                SidePanelController.DispatchDivingEvent(ShowMenuButtonEvent.Default);
            }
            
            // Hide and show events raised elsewhere are relayed to the side panel unchanged and
            // then still fall through.
            if (e is HideMenuButtonEvent || e is ShowMenuButtonEvent)
            {
                SidePanelController.DispatchDivingEvent(e);
            }

            if (e is Slots.Common.Controllers.Events.MinigameInitEvent)
            {
                // A minigame hides the menu button and closes an open menu panel; MinigameEndEvent
                // shows the button again.
                SidePanelController.DispatchDivingEvent(HideMenuButtonEvent.Default);
                SidePanelController.DispatchDivingEvent(CloseMenuPanelEvent.Default);
                return true;
            }

            if (e is Slots.Common.Controllers.Events.MinigameEndEvent)
            {
                SidePanelController.DispatchDivingEvent(ShowMenuButtonEvent.Default);
                return true;
            }

            // Leaving the machine completes without reward handling. Return-to-map asks for reward
            // handling and carries its event. Neither branch returns, so both events still reach
            // base.HandleEvent.
            if (e is Slots.Common.Controllers.Events.ExitMachineEvent)
            {
                CompleteAndTrack(new GameCompleteResult(
                    GetGameInfo(false),
                    MapType.Slots,
                    this));
            }
            else if (e is BB.Features.Events.SidePanelEvents.ReturnToMapEvent)
            {
                CompleteAndTrack(new GameCompleteWithEventResult(
                    GetGameInfo(true),
                    MapType.Slots,
                    e,
                    this));
            }

            if (e is Slots.Common.Controllers.Events.SlotRoomSelectedEvent roomSelectedEvent)
            {
                SendChangeRoomNameEvent(PrepareRoomName(roomSelectedEvent.RoomName));
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The exited and cancelled checks are separate ifs, while the failure, reconnect and
        /// disconnect checks form one else-if chain. A result of any other type completes nothing.
        /// </summary>
        private async Task OnSlotResultAsync(ControllerBase controller, SlotCityResultBase result)
        {
            if (result is SlotCityExitedResult)
            {
                CompleteAndTrack(new GameCompleteResult(GetGameInfo(true), MapType.Slots, this));
            }

            if (result is SlotCityCancelledResult)
            {
                CompleteAndTrack(new GameCanceledResult(Params.CityConnectionSettings.CityId, MapType.Slots, this));
            }

            if (result is SlotCityFailedResult)
            {
                // Code -1 makes HandleFailedResultAsync skip the error popup.
                var failedResult = new GameFailedResult(Params.CityConnectionSettings.CityId, MapType.Slots, -1, string.Empty, this);
                await HandleFailedResultAsync(failedResult);

                CompleteAndTrack(failedResult);
            }
            else if (result is SlotCityFailedWithCodeResult failedWithCodeResult)
            {
                var failedResult = new GameFailedResult(Params.CityConnectionSettings.CityId, MapType.Slots,
                    failedWithCodeResult.Code, failedWithCodeResult.Message, this);
                await HandleFailedResultAsync(failedResult);
                
                CompleteAndTrack(failedResult);
            }
            else if (result is SlotCityReconnectResult reconnectResult)
            {
                CompleteAndTrack(new GameReconnectResult(0, reconnectResult.NewCityId, reconnectResult.OldCityId, MapType.Slots,
                    reconnectResult.FriendId, this));
            }
            else if (result is SlotCityDisconnectedResult)
            {
                // Every city disconnect is reported as UnknownError with reward handling
                // requested.
                CompleteAndTrack(new GameDisconnectedResult(GetGameInfo(true), MapType.Slots, BB.Features.CityConnectionLost.DisconnectReason.UnknownError, this));
            }
        }

        private async Task HandleFailedResultAsync(GameFailedResult failedResult)
        {
            // Only positive codes show a popup, and it is awaited, so completion waits until the
            // error handler returns.
            if (failedResult.Code > 0)
            {
                var reportableError = new ReportableError(failedResult.Code, failedResult.Message);
                await _errorHandler.HandleWithErrorPopupAsync(reportableError, this.ViewContext, this.StopToken);
            }
        }

        private void CompleteAndTrack(GameResultBase gameCompleteResult)
        {
            // The tracking event is sent before Complete. Elapsed seconds are truncated by the int
            // cast, so 95.8 s is reported as 95.
            EventStream.SendAsync(GeneratedEvents.SLOT_COMPLETE(gameCompleteResult.ToString(), (int)(Time.SinceAppStart - StartupRealTime).TotalSeconds));
            
            Complete(gameCompleteResult);
        }

        protected override void OnDeepLinkReceived(string url)
        {
            // The URL is ignored; any deep link ends the game without reward handling.
            CompleteAndTrack(new GameCompleteResult(GetGameInfo(false), MapType.Slots, this));
        }

        /// <summary>
        /// True for city exit, return-to-map and disconnect results; false for machine exit and
        /// deep links.
        /// </summary>
        private SlotsGameInfo GetGameInfo(bool needHandleRewards)
        {
            return new SlotsGameInfo(Params.CityConnectionSettings.CityId, needHandleRewards);
        }

        private void InitializeTournamentServiceController()
        {
            // The service controller gets parameter false and a view context but no canvas.
            var parameters = new TournamentServiceController.Parameters(false);

            TournamentServiceController controller = ControllerFactory
                .CreateEx<TournamentServiceController, TournamentServiceController.Parameters>(parameters)
                .WithContext(GameViewContext)
                .Build();

            this.AddController(controller);
        }
    }
}
