/*
 * Runs one bingo session inside the game shell. On initialize it opens a child DI scope, builds a
 * BingoCityController for the city and mounts it with the top panel. On start it waits for that
 * controller's result to decide how the session ends. Incoming events are routed to the city
 * controller or the top or side panel, or turned into a return to the bingo or slots map after an
 * optional quit confirmation. Round state, room data and earned rewards live in one BingoGameInfo
 * that many completion results carry. LoadGame must run before OnStart, because OnStart reads
 * _cityController.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map;
using BB.App.Map.Animations;
using BB.Assets;
using BB.Bingo.City;
using BB.Bingo.City.Common.Events;
using BB.Bingo.City.Common.Results;
using BB.Bingo.Composition;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication.City;
using BB.Features.Composition.Infra;
using BB.Features.DeepLinks.Common;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.Ftue.PowerupStore;
using BB.Features.GameStates;
using BB.Features.GiftCenter;
using BB.Features.Inventory;
using BB.Features.Piggy.Common.Events;
using BB.Features.Stars;
using BB.Features.Store.Commands;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.Features.VipChat.Commands;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Ioc;
using XLog;
using Monosyne;
using EventStream;
using ICompositionModule = BB.Features.Composition.Infra.ICompositionModule;

namespace BB.App.Games
{
    public class BingoGameController : GameController<BingoGameControllerParameters>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("BingoGameController", BB.Logging.LogCategory.Bingo);
    
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IInventoryEventNotifier _inventoryEventNotifier;
        private readonly ICityTicketEventProducer _cityTicketEventProducer;
        private readonly IStarsProgressEventProducer _starsProgressEventProducer;
        /// <summary>
        /// Created once per controller from the city id and never replaced, so round and reward
        /// data survive ReloadGame.
        /// </summary>
        private readonly BingoGameInfo _gameInfo;
        private readonly AmbientContext _ambientContext;
        private readonly IMapLabelLocker _mapLabelLocker;

        /// <summary>
        /// Child container opened in LoadGame for the bingo modules and disposed in UnloadGame, so
        /// each load or reload gets a fresh scope.
        /// </summary>
        private IContainer _gameScope;
        /// <summary>
        /// Replaced on every reload; OnStart and ReloadGame each attach the result handler to
        /// whichever instance is current at that moment.
        /// </summary>
        private BingoCityController _cityController;
        /// <summary>
        /// Net count of outstanding hide-top-panel requests from the bingo game. The panel
        /// collapses when the count goes from 0 to 1 and expands when it returns to 0.
        /// </summary>
        private int _showTopPanelRequestCount = 0;

        public BingoGameController(Game game, BingoGameControllerParameters parameters, IContainer container, IOpenGiftCenterCommand openGiftCenterCommand,
            IShowPopupCommand showPopupCommand, Controllers.IControllerFactory controllerFactory, IDeepLinksHandler deepLinksHandler, IOpenStoreCommand openStoreCommand,
            ISceneHolder sceneHolder, IDeviceInfo deviceInfo, ViewContextFactory viewContextFactory, BB.Features.BingoPoints.Commands.IOpenBingoPointsCommand openBingoPointsCommand,
            IInventoryEventNotifier inventoryEventNotifier, ICityTicketEventProducer cityTicketEventProducer, IStarsProgressEventProducer starsProgressEventProducer, IEventStream eventStream,
            AmbientContext ambientContext, IMapLabelLocker mapLabelLocker, IGameStateManager gameStateManager, IOpenVipChatCommand openVipChatCommand) :
            base(game, parameters, deepLinksHandler, container, controllerFactory, viewContextFactory, openStoreCommand, openGiftCenterCommand, openBingoPointsCommand, eventStream, gameStateManager, openVipChatCommand)
        {
            _showPopupCommand = showPopupCommand;
            _sceneHolder = sceneHolder;
            _deviceInfo = deviceInfo;
            _inventoryEventNotifier = inventoryEventNotifier;
            _ambientContext = ambientContext;
            _cityTicketEventProducer = cityTicketEventProducer;
            _starsProgressEventProducer = starsProgressEventProducer;
            _mapLabelLocker = mapLabelLocker;
            // The city id is read here so _gameInfo already exists when OnInitialize and the event
            // handlers use it.
            var cityId = parameters.CityConnectionSettings.CityId;
            _gameInfo = new BingoGameInfo(cityId);
        }

        /// <summary>
        /// Order matters: base setup and the side panel come first, then the ambient city id, then
        /// LoadGame, which creates the _cityController that OnStart depends on.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            InitializeSidePanel();
            _ambientContext.SetCityId(_gameInfo.CityId);
            LoadGame(Params.GameMode);
        }

        /// <summary>
        /// Every subscription made here is removed one for one in OnStop; a handler added here but
        /// not removed there stays attached after the controller stops.
        /// </summary>
        protected override void OnStart()
        {
            EventStream.SendAsync(GeneratedEvents.OPEN_BINGO(Params.CityConnectionSettings.JoinSource));
            base.OnStart();
            _sceneHolder.Scene = SceneType.Bingo;
            // RefId is the city id formatted with the invariant culture, so it reads the same on
            // any device locale.
            _sceneHolder.RefId = Params.CityConnectionSettings.CityId.ToString(CultureInfo.InvariantCulture);
            _inventoryEventNotifier.Opened += OnInventoryOpened;
            _inventoryEventNotifier.Closed += OnInventoryClosed;
            _sceneHolder.FeatureOpened += OnFeatureOpened;
            _sceneHolder.FeatureClosed += OnFeatureClosed;
            _starsProgressEventProducer.StarsAdded += OnStarsAdded;
            _cityTicketEventProducer.Added += OnCityTicketAdded;
            // Registers OnBingoGameEndAsync for this city controller's result; ReloadGame repeats
            // the registration for the replacement controller.
            this.WaitForResult(_cityController.Result, OnBingoGameEndAsync);
        }

        protected override void OnStop()
        {
            _inventoryEventNotifier.Opened -= OnInventoryOpened;
            _inventoryEventNotifier.Closed -= OnInventoryClosed;
            _sceneHolder.FeatureOpened -= OnFeatureOpened;
            _sceneHolder.FeatureClosed -= OnFeatureClosed;
            _starsProgressEventProducer.StarsAdded -= OnStarsAdded;
            _cityTicketEventProducer.Added -= OnCityTicketAdded;
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Tears down the city controller, the top panel controller and the bingo scope before
            // the base disposes.
            UnloadGame();
            base.OnDispose();
        }

        /// <summary>
        /// Returns true when the event is consumed here; unknown types fall through to the base.
        /// Return-to-map cases go through TryReturnToMap, which the quit popup can still cancel.
        /// The postcard-redirect case calls Complete at once, with no confirmation.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case BingoGameEvent bingoGameEvent:
                    // The value from HandleBingoGameEvent is returned directly, so these events
                    // are never forwarded to the base handler, even when it returns false.
                    return HandleBingoGameEvent(bingoGameEvent);
                case BingoGameStateChanged bingoStateChangedEvent:
                    HandleBingoStateChangedEvent(bingoStateChangedEvent);
                    return true;
                case BingoRoomInfoChanged bingoRoomInfoChanged:
                    HandleRoomInfoChangedEvent(bingoRoomInfoChanged);
                    return true;
                case ReturnToMapEvent _:
                    TryReturnToMap(new GameCompleteWithEventResult(_gameInfo, MapType.Bingo, e, this));
                    return true;
                case ReturnToMapWithPostcardOpeningEvent returnToMapWithPostcardOpeningEvent:
                    Complete(new GameRedirectResult(returnToMapWithPostcardOpeningEvent.CurrentCityId, MapType.Bingo, returnToMapWithPostcardOpeningEvent.NextCityId, this));
                    return true;
                case ShowCityPostcardEvent showPostcardEvent:
                    // Uses the postcard's own city id rather than the current game info.
                    TryReturnToMap(new GameCompleteWithEventResult(showPostcardEvent.CityId, MapType.Bingo, e, this));
                    return true;
                case OpenPiggyEvent openPiggyEvent:
                    _cityController.DispatchDivingEvent(openPiggyEvent);
                    return true;
                case FtuePowerupWidgetEvent ftuePowerupWidgetEvent:
                    TopPanelController.DispatchDivingEvent(ftuePowerupWidgetEvent);
                    return true;
                case ShowMenuButtonEvent showMenuButtonEvent:
                    SidePanelController.DispatchDivingEvent(showMenuButtonEvent);
                    return true;
                case HideMenuButtonEvent hideMenuButtonEvent:
                    SidePanelController.DispatchDivingEvent(hideMenuButtonEvent);
                    return true;
                case OpenSlotsFromBingoGameEvent _:
                {
                    TryReturnToSlotsMap(new GameCompleteWithEventResult(_gameInfo, MapType.Slots, e, this));
                    return true;
                }
                default:
                    return base.HandleEvent(e);
            }
        }

        private void HandleBingoStateChangedEvent(BingoGameStateChanged bingoStateChangedEvent)
        {
            var roundInfo = bingoStateChangedEvent.BingoRoundInfo;
            // Rebuilds the immutable round state from the server round info. IsUserInRound fills
            // the IsRoundStarted slot and IsRefundFlow fills NeedRefundUser. IsLeftActively is
            // copied from the previous state, so an exit flag set by TryReturnToMap is not lost on
            // later updates.
            _gameInfo.BingoRoundStateInfo = new BingoRoundStateInfo(roundInfo.InventoryRoundId, roundInfo.IsUserInRound, roundInfo.IsUserWaitRound, roundInfo.IsRoundResultShow,
                roundInfo.RoundPurchaseId, roundInfo.IsRefundFlow, _gameInfo.BingoRoundStateInfo.IsLeftActively);

            Log.Info($"Game state changed. Info: {_gameInfo}.");
        }

        private void HandleRoomInfoChangedEvent(BingoRoomInfoChanged bingoRoomInfoChanged)
        {
            _gameInfo.BingoRoomInfo.SetRoomInfo(bingoRoomInfoChanged);
            // The room name goes through PrepareRoomName before the change event is sent.
            SendChangeRoomNameEvent(PrepareRoomName(bingoRoomInfoChanged.Name));
        }

        private void OnStarsAdded(int cityId, long amount)
        {
            // The city id argument is ignored and every amount is summed into one total; 50 then
            // 25 gives 75.
            _gameInfo.BingoRewardsInfo.EarnedStarsAmount += amount;
        }

        private void OnCityTicketAdded(int cityId)
        {
            // Each event appends one entry, so two tickets for the same city appear twice.
            _gameInfo.BingoRewardsInfo.AddCityTicket(cityId);
        }

        protected override void OnDeepLinkReceived(string url)
        {
            // A deep link ends the session like a plain exit, including the same quit
            // confirmation.
            TryReturnToMap(new GameCompleteResult(_gameInfo, MapType.Bingo, this));
        }

        /// <summary>
        /// Opening the inventory expands the top panel and closing it collapses the panel; both do
        /// nothing unless a round is started.
        /// </summary>
        private void OnInventoryOpened()
        {
            ShowTopPanel();
        }

        private void OnInventoryClosed()
        {
            HideTopPanel();
        }

        /// <summary>
        /// Being async void, this cannot be awaited by HandleEvent or OnDeepLinkReceived, and they
        /// cannot observe its exceptions. It stops silently if the user declines the quit popup.
        /// </summary>
        private async void TryReturnToMap(GameCompleteResult gameResult)
        {
            var returnAllowed = await CheckReturnAllowedAsync();
            if(!returnAllowed)
                return;
            // Session length is whole seconds since StartupRealTime, truncated by the int cast;
            // 95.7 s elapsed is reported as 95.
            EventStream.SendAsync(GeneratedEvents.BINGO_COMPLETE(gameResult.ToString(), (int)(Time.SinceAppStart - StartupRealTime).TotalSeconds));
            // Set before the exit request goes out, so anything that reads _gameInfo during the
            // exit, such as ToDisconnectParameters, sees the user as having left actively.
            _gameInfo.BingoRoundStateInfo.IsLeftActively = true;

            // Complete is delayed until the AsyncEvent wrapped in BingoExitRequestedEvent yields
            // its result. This keeps the controller from finishing before the city controller has
            // handled the exit request.
            var bingoExitRequestedEvent = new AsyncEvent();
            _cityController.DispatchDivingEvent(new BingoExitRequestedEvent(bingoExitRequestedEvent));
            await bingoExitRequestedEvent.WaitForResultAsync();

            Complete(gameResult);
        }

        /// <summary>
        /// Does the same confirmation, analytics and exit flag as TryReturnToMap, but never calls
        /// Complete. It only sends ReturnToSlotsMapEvent to the city controller, and gameResult is
        /// used only for the analytics string.
        /// </summary>
        private async void TryReturnToSlotsMap(GameCompleteResult gameResult)
        {
            var returnAllowed = await CheckReturnAllowedAsync();
            if(!returnAllowed)
                return;
            EventStream.SendAsync(GeneratedEvents.BINGO_COMPLETE(gameResult.ToString(), (int)(Time.SinceAppStart - StartupRealTime).TotalSeconds));
            _gameInfo.BingoRoundStateInfo.IsLeftActively = true;
            _cityController.DispatchDivingEvent(new ReturnToSlotsMapEvent());
        }

        /// <summary>
        /// A started round takes priority: when IsRoundStarted and IsRoundResultShow are both true,
        /// only the forfeit warning is shown. When neither is set, it returns true without any
        /// popup.
        /// </summary>
        private async Task<bool> CheckReturnAllowedAsync()
        {
            var returnAllowed = true;

            if (_gameInfo.BingoRoundStateInfo.IsRoundStarted)
            {
                returnAllowed = await ShowQuitGameAlertPopupAsync("Are you sure you want to forfeit your cards and quit this game?");
            }
            else if (_gameInfo.BingoRoundStateInfo.IsRoundResultShow)
            {
                returnAllowed = await ShowQuitGameAlertPopupAsync("Summary will not be displayed if you quit now.");
            }

            return returnAllowed;
        }

        private async Task<bool> ShowQuitGameAlertPopupAsync(string message)
        {
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IQuitAlertPopup, QuitAlertResult>(this, popup =>
            {
                popup.With(p => p.Message = message);
            }, ShowingBehaviors.DefaultNoTapOutside);

            // True only when the popup finished and the user tapped Yes; a popup that did not
            // complete counts as a refusal.
            return result.IsCompleted && result.Result == QuitAlertResult.YesTapped;
        }

        private bool HandleBingoGameEvent(BingoGameEvent e)
        {
            switch (e)
            {
                // The Increment in the guard runs for every hide request, even when the guard then
                // fails, so the matching show request still balances it. For example, hide, hide,
                // show, show moves the count 1, 2, 1, 0: collapse on the first, expand on the
                // last, false for the middle two. If the top panel feature is already open at the
                // first hide, the count still becomes 1 but nothing collapses.
                case BingoRequestHideTopPanelEvent _ when Interlocked.Increment(ref _showTopPanelRequestCount) == 1 &&
                                                          !_sceneHolder.CheckIfOpened(FeatureSceneType.TopPanel):
                    TopPanelController.DispatchDivingEvent(CollapseWidgetEvent.Default);
                    return true;
                // The > 0 check keeps an unmatched show from driving the count negative; a show at
                // 0 returns false and changes nothing.
                case BingoRequestShowTopPanelEvent _ when _showTopPanelRequestCount > 0 &&
                                                          Interlocked.Decrement(ref _showTopPanelRequestCount) == 0:
                    TopPanelController.DispatchDivingEvent(ExpandWidgetEvent.Default);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the city controller's result to a shell game result, and sends the analytics event
        /// for every result, reload included. Every branch except reload calls Complete. A reload
        /// rebuilds the game in place and keeps this controller running. Returns an already
        /// completed task because nothing here awaits.
        /// </summary>
        private Task OnBingoGameEndAsync(BingoGameResultBase result)
        {
            EventStream.SendAsync(GeneratedEvents.BINGO_COMPLETE(result.ToString(), (int)(Time.SinceAppStart - StartupRealTime).TotalSeconds));
            
            switch (result)
            {
                case BingoGameReconnectResult bingoGameReconnectResult:
                    Complete(new GameReconnectResult(bingoGameReconnectResult.ActualCityId, bingoGameReconnectResult.NewCityId,
                        bingoGameReconnectResult.OldCityId, MapType.Bingo, bingoGameReconnectResult.FriendId, this));
                    break;
                case BingoGameDisconnectedResult bingoGameDisconnectedResult:
                    Complete(new GameDisconnectedResult(_gameInfo, MapType.Bingo, bingoGameDisconnectedResult.Reason, this));
                    break;
                case BingoGameReloadResult bingoGameReloadResult:
                    ReloadGame(bingoGameReloadResult);
                    break;
                case BingoGameFaultResult bingoGameFaultResult:
                    // The fault message falls back to an empty string when the result carries no
                    // exception.
                    Complete(new GameFailedResult(Params.CityConnectionSettings.CityId, MapType.Bingo, bingoGameFaultResult.Code, bingoGameFaultResult.Exception?.Message ?? string.Empty, this));
                    break;
                case BingoGameToSlotsMapResult _:
                    Complete(new GameCompleteResult(_gameInfo, MapType.Slots, this));
                    break;
                default:
                    // Any result type not matched above ends on the bingo map.
                    Complete(new GameCompleteResult(_gameInfo, MapType.Bingo, this));
                    break;
            }

            return TaskUtils.CompletedTask;
        }

        private void LoadGame(BingoGameMode gameMode)
        {
            // The map label is locked to this city only if nothing holds it yet, so a reload,
            // which calls LoadGame again, leaves the existing lock in place.
            if (!_mapLabelLocker.IsLabelLocked)
            {
                _mapLabelLocker.LockLabel(Params.CityConnectionSettings.CityId);
            }

            // Opens a child container named Bingo and loads every module from BingoModules into
            // it. The city controller is built from this scope, which UnloadGame disposes.
            _gameScope = Container.OpenScope("Bingo", builder =>
            {
                new BingoModules(_deviceInfo).Modules.ForEach(m => m.Load(builder));
            });

            var connectParams = new CityConnectParameters(Params.CityConnectionSettings, gameMode);
            Log.Info($"Load bingo game. Parameters: {connectParams}.");
            // The controller gets the game view context and canvas from the base class.
            _cityController = ControllerFactory.CreateEx<BingoCityController, CityConnectParameters>(connectParams, _gameScope)
                .WithContext(GameViewContext)
                .WithCanvas(GameCanvas)
                .Build();
            AddController(_cityController);
            AddTopPanelController();
        }

        private void UnloadGame()
        {
            // Controllers are removed first and the scope they were built from is disposed last.
            RemoveController(_cityController);
            RemoveTopPanelController();
            _gameScope.Dispose();
            Log.Info("Bingo game has been unloaded.");
        }

        /// <summary>
        /// Reload keeps _gameInfo; only the scope and the city controller are replaced. The result
        /// wait must be attached again, because the earlier one was bound to the removed
        /// controller's Result.
        /// </summary>
        private void ReloadGame(BingoGameReloadResult reloadResult)
        {
            Log.Info("Reload bingo game.");
            UnloadGame();
            LoadGame(reloadResult.GameMode);
            this.WaitForResult(_cityController.Result, OnBingoGameEndAsync);
        }

        /// <summary>
        /// Only the TopPanel feature type reacts; other feature types are ignored.
        /// </summary>
        private void OnFeatureOpened(FeatureSceneType sceneType)
        {
            if (sceneType == FeatureSceneType.TopPanel)
            {
                ShowTopPanel();
            }
        }

        private void OnFeatureClosed(FeatureSceneType sceneType)
        {
            if (sceneType == FeatureSceneType.TopPanel)
            {
                HideTopPanel();
            }
        }

        /// <summary>
        /// Expand and collapse are sent only while a round is started; outside a round these calls
        /// do nothing.
        /// </summary>
        private void ShowTopPanel()
        {
            if (_gameInfo.BingoRoundStateInfo.IsRoundStarted)
                TopPanelController.DispatchDivingEvent(ExpandWidgetEvent.Default);
        }

        private void HideTopPanel()
        {
            if (_gameInfo.BingoRoundStateInfo.IsRoundStarted)
                TopPanelController.DispatchDivingEvent(CollapseWidgetEvent.Default);
        }
    }

    /// <summary>
    /// Carries the bingo game mode alongside the city connection settings; the base always receives
    /// CityType.Bingo.
    /// </summary>
    public class BingoGameControllerParameters : GameControllerParametersBase
    {
        public readonly BingoGameMode GameMode;

        public BingoGameControllerParameters(CityConnectionSettings settings, BingoGameMode gameMode) 
            : base(settings, CityType.Bingo)
        {
            GameMode = gameMode;
        }
    }

    /// <summary>
    /// Mutable per-session state shared by the controller and the results it builds.
    /// </summary>
    public class BingoGameInfo : GameInfo
    {
        public readonly BingoRoomInfo BingoRoomInfo;
        public readonly BingoRewardsInfo BingoRewardsInfo;
        public BingoRoundStateInfo BingoRoundStateInfo;

        public BingoGameInfo (int cityId) : base(cityId)
        {
            // Starts from an empty round state: no round started, empty purchase id, not left
            // actively.
            BingoRoundStateInfo = new BingoRoundStateInfo(0, false, false, false, "", false, false);
            BingoRoomInfo = new BingoRoomInfo();
            BingoRewardsInfo = new BingoRewardsInfo();
        }

        /// <summary>
        /// The description covers room and round state only; rewards are left out.
        /// </summary>
        public override string ToString()
        {
            return new ClassDescriptionBuilder()
                .WithKeyValue("BingoRoomInfo", BingoRoomInfo, multiline: false)
                .WithKeyValue("BingoRoundStateInfo", BingoRoundStateInfo, multiline: false)
                .Build();
        }
    }
}
