/*
 * Base controller for a running game, generic over its parameters and completing with a
 * GameResultBase. OnInitialize builds popup, room, game and side-panel container nodes plus a view
 * context over the popup canvas. OnStart records startup times, stacks the nodes and waits to
 * enter the MainUi state. HandleEvent turns city-loaded, ticket, redirect and deep-link cases into
 * completion results, and opens the store, gift center, bingo points or VIP chat in place.
 * Subclasses call InitializeSidePanel and AddTopPanelController after base.OnInitialize, because
 * both need the nodes and view context made there.
 */
using System;
using System.Diagnostics;
using BB.App.Map;
using BB.App.Panels.Side;
using BB.App.Panels.Top;
using BB.Controllers;
using BB.Features.BingoPoints.Commands;
using BB.Features.City.Events;
using BB.Features.Communication.City;
using BB.Features.DeepLinks.Common;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.GameStates;
using BB.Features.GiftCenter;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.VipChat.Commands;
using BB.MonosyneExt;
using BB.Utils;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using GameState = BB.Features.GameStates.GameState;


namespace BB.App.Games
{
    public abstract class GameController<TParameters> : ControllerWithResultBase<GameResultBase>
        where TParameters : GameControllerParametersBase
    {
        /// <summary>
        /// PrepareRoomName replaces each occurrence of this text, leading space included, with a
        /// newline followed by '#'; for example "Room n.5" becomes "Room", then a new line, then
        /// "#5".
        /// </summary>
        private const string RoomNameReplacePattern = " n.";
        private readonly Game _game;
        private readonly string _roomNameReplaceValue = $"{StringConstants.NewLine}#";
        private readonly IDeepLinksHandler _deepLinksHandler;

        private readonly ViewContextFactory _viewContextFactory;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IOpenBingoPointsCommand _openBingoPointsCommand;
        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly IOpenVipChatCommand _openVipChatCommand;

        protected readonly TParameters Params;
        protected readonly IContainer Container;
        protected readonly IControllerFactory ControllerFactory;
        protected readonly EventStream.IEventStream EventStream;
        /// <summary>
        /// Drawn above GameCanvas inside RoomCanvas; InitializeSidePanel gives it to the side panel
        /// as its canvas.
        /// </summary>
        private ContainerNode _sidePanelCanvas;
        /// <summary>
        /// Set together with _startupGameTime at OnStart. SendCityFreezeTimeEvent and
        /// SlotsGameController's completion tracking measure elapsed time from these two values.
        /// </summary>
        protected TimeSpan StartupRealTime { get; private set; }
        private TimeSpan _startupGameTime;

        /// <summary>
        /// These protected members stay null until OnInitialize or the subclass helpers assign
        /// them.
        /// </summary>
        protected SidePanelController SidePanelController;
        protected ContainerNode PopupCanvas;
        protected ContainerNode RoomCanvas;
        protected ContainerNode GameCanvas;
        protected IViewContext GameViewContext;
        protected TopPanelController TopPanelController;

        protected GameController(
            Game game,
            TParameters parameters,
            IDeepLinksHandler deepLinksHandler,
            IContainer container,
            IControllerFactory controllerFactory,
            ViewContextFactory viewContextFactory,
            IOpenStoreCommand openStoreCommand,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IOpenBingoPointsCommand openBingoPointsCommand,
            EventStream.IEventStream eventStream,
            IGameStateManager gameStateManager,
            IOpenVipChatCommand openVipChatCommand)
            : base()
        {
            _game = game;
            _deepLinksHandler = deepLinksHandler;
            Params = parameters;
            Container = container;
            ControllerFactory = controllerFactory;
            EventStream = eventStream;
            _gameStateManager = gameStateManager;
            _openVipChatCommand = openVipChatCommand;

            _viewContextFactory = viewContextFactory;
            _openStoreCommand = openStoreCommand;
            _openGiftCenterCommand = openGiftCenterCommand;
            _openBingoPointsCommand = openBingoPointsCommand;
        }

        protected abstract void OnDeepLinkReceived(string deepLink);

        protected override async void OnStart()
        {
            // The times are recorded before the alive check, so they are set even when the rest of
            // OnStart is skipped.
            StartupRealTime = Time.SinceAppStart;
            _startupGameTime = _game.TotalTime;

            if (!IsControllerAlive)
            {
                return;
            }

            // Popups at draw order 1 are drawn over the room at 0. Inside RoomCanvas, the side
            // panel at 1 is drawn over the game canvas at 0.
            Canvas.AddChildWithDrawOrder(RoomCanvas, 0);
            Canvas.AddChildWithDrawOrder(PopupCanvas, 1);

            RoomCanvas.AddChildWithDrawOrder(GameCanvas, 0);
            RoomCanvas.AddChildWithDrawOrder(_sidePanelCanvas, 1);

            // StopToken ties this wait to the controller's lifetime.
            await _gameStateManager.WaitAndSetCurrentStateAsync(GameState.MainUi, StopToken);
        }

        protected override void OnStop()
        {
            // This handler is only subscribed in HandleEvent when a CityLoadedEvent arrives with
            // an empty deep-link queue.
            _deepLinksHandler.DeepLinkReceived -= OnDeepLinkReceived;

            Canvas.RemoveChild(PopupCanvas, ComponentRemoveMode.Destroy);
            // GameCanvas is detached from RoomCanvas before RoomCanvas leaves the main canvas.
            RoomCanvas.RemoveChild(GameCanvas, ComponentRemoveMode.Destroy);
            Canvas.RemoveChild(RoomCanvas, ComponentRemoveMode.Destroy);
        }

        protected override void OnInitialize()
        {
            PopupCanvas = new ContainerNode(_game) { Id = GetType().Name + ".PopupCanvas" };
            RoomCanvas = new ContainerNode(_game) { Id = GetType().Name + ".RoomCanvas" };
            GameCanvas = new ContainerNode(_game) { Id = GetType().Name + ".GameCanvas" };
            _sidePanelCanvas = new ContainerNode(_game) { Id = GetType().Name + "._sidePanelCanvas" };

            GameViewContext = _viewContextFactory(PopupCanvas, "Room");
        }

        protected override void OnDispose()
        {
            // These nodes and the view context are the ones created in OnInitialize.
            PopupCanvas.Dispose();
            GameCanvas.Dispose();
            RoomCanvas.Dispose();

            GameViewContext.Dispose();
        }

        /// <summary>
        /// Checks run in order. The city-loaded, store, machine-ready-like fall-through branches do
        /// not return, so those events also reach base.HandleEvent. The other branches return true.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is CityLoadedEvent)
            {
                // For deep links we have no ability to post receipt in active game, so we should finish game (return to the map)
                // and SlotController will send postbacks immediately.
                if (!_deepLinksHandler.IsQueueEmpty)
                {
                    // The result targets the map for this game's own city type.
                    Complete(new GameCompleteResult(Params.CityConnectionSettings.CityId,
                        Params.CityType.ToMapType(), this));

                    return true;
                }

                // After this, a deep link that arrives later ends the game through the subclass's
                // OnDeepLinkReceived.
                _deepLinksHandler.DeepLinkReceived += OnDeepLinkReceived;

                DispatchDivingEvent(ProceedToRoomEvent.Default);
            }

            if (e is BB.Features.CityTickets.Events.CityTicketEvent cityTicketEvent)
            {
                // Unlike the other results, the map type comes from the ticket's type, and the
                // ticket event itself travels inside the result.
                Complete(new GameCompleteWithEventResult(Params.CityConnectionSettings.CityId,
                    cityTicketEvent.Type.ToMapType(), e, this));

                return true;
            }

            if (e is LoadCityAsyncEvent redirectEvent)
            {
                // The result keeps the current city id as the game's city and the event's CityId
                // as the redirect target.
                Complete(new GameRedirectResult(Params.CityConnectionSettings.CityId,
                    Params.CityType.ToMapType(), redirectEvent.CityId, this));

                return true;
            }

            if (e is OpenGiftCenterEvent openGiftCenterEvent)
            {
                // OpenGiftCenter runs without being awaited; the event is reported handled at once
                // and completed later.
                OpenGiftCenter(openGiftCenterEvent.GiftCenterOpeningParameters, openGiftCenterEvent);
                return true;
            }

            if (e is OpenStoreEvent openStoreEvent)
            {
                // There is no return here, so the event continues to base.HandleEvent.
                OpenStore(openStoreEvent.StoreTab, openStoreEvent.StoreOpeningContext);
            }

            if (e is OpenBingoPointsEvent)
            {
                // The command's task is not awaited; the event counts as handled immediately.
                _openBingoPointsCommand.ExecuteAsync(this);
                return true;
            }

            if (e is OpenVipChatEvent)
            {
                // VIP chat opens in this controller's own ViewContext, not in GameViewContext.
                _openVipChatCommand.ExecuteAsync(ViewContext, StopToken);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected void SendChangeRoomNameEvent(string roomName)
        {
            // SidePanelController is only set by InitializeSidePanel, which must have run first.
            SidePanelController.DispatchDivingEvent(new ChangeRoomNameEvent(roomName));
        }

        protected string PrepareRoomName(string roomName)
        {
            return roomName.Replace(RoomNameReplacePattern, _roomNameReplaceValue);
        }

        /// <summary>
        /// The side panel lives in GameViewContext, draws into _sidePanelCanvas and is added as a
        /// child controller.
        /// </summary>
        protected void InitializeSidePanel()
        {
            SidePanelController = ControllerFactory
                .CreateEx<SidePanelController, Panels.Side.Parameters>(
                    new Panels.Side.Parameters(
                        Params.CityConnectionSettings.CityId)
                )
                .WithContext(GameViewContext)
                .WithCanvas(_sidePanelCanvas)
                .Build();
            AddController(SidePanelController);
        }

        protected void AddTopPanelController()
        {
            // Fixed appearance: the design background cannot collapse and no top safe-area offset
            // is applied.
            var topPanelParameters = new TopPanelController.Parameters(
                new TopPanelAppearanceConfiguration(
                    canCollapseDesignBg: false,
                    useTopSafeAreaOffset: false));

            TopPanelController = ControllerFactory
                .CreateEx<TopPanelController, TopPanelController.Parameters>(topPanelParameters)
                .WithContext(ViewContext)
                .WithCanvas(GameCanvas)
                .Build();

            AddController(TopPanelController);
        }

        protected void RemoveTopPanelController()
        {
            RemoveController(TopPanelController);
        }

        private async void OpenStore(StoreTab tab, StoreOpeningContext openingContext)
        {
            // Only the BingoCash and BingoPoints tabs open the store; any other tab is ignored.
            switch (tab)
            {
                case StoreTab.BingoCash:
                case StoreTab.BingoPoints:
                    await _openStoreCommand.ExecuteAsync(this, tab, openingContext);
                    break;
            }
        }

        private async void OpenGiftCenter(GiftCenterOpeningParameters openingParameters, OpenGiftCenterEvent openGiftCenterEvent)
        {
            await _openGiftCenterCommand.ExecuteAsync(
                this, 
                openingParameters);

            // The event is completed only after the gift-center command's task finishes.
            openGiftCenterEvent.Complete();
        }

        /// <summary>
        /// With Conditional, calls to this method are removed unless DEV_BUILD is defined.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void SendCityFreezeTimeEvent()
        {
            var currentRTime = Time.SinceAppStart;
            var currentGameTime = _game.TotalTime;

            var totalRealDiff = currentRTime - StartupRealTime;
            var totalGameDiff = currentGameTime - _startupGameTime;
            // Freeze time is real elapsed minus game elapsed: 10 s of real time against 8 s of
            // game time gives 2 s, sent as float seconds.
            var freezeTime = totalRealDiff - totalGameDiff;

            EventStream.SendAsync(GeneratedEvents.CITY_FREEZE_TIME((float)freezeTime.TotalSeconds));
        }
    }
}
