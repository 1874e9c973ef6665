/*
 * Hosts the HUD layer: it builds a HUD canvas and a popup canvas, then starts either the map panel
 * or, during the standalone tutorial, a scripted single-player bingo game, and adds a fixed set of
 * helper controllers. Incoming events are routed in HandleEvent, and game, chef-feature and map
 * controllers take turns in the HUD canvas through RemoveAndAdd. A one-slot SemaphoreSlim
 * serializes these transitions: a game start or feature start takes it, and ShowMapAsync gives it
 * back once the map returns. Loading metrics for "open_city" are raised as a game starts, fails or
 * ends.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB;
using BB.App;
using BB.App.EventStreaming;
using BB.App.Events;
using BB.App.Features;
using BB.App.Games;
using BB.App.Map;
using BB.App.Map.Sections;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Commands;
using BB.Controllers;
using BB.Features;
using BB.Features.Bsn;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.City.Models;
using BB.Features.Communication.City;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Ftue.Infrastructure;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.Monitoring;
using BB.Features.PlayerTournament.RoundMetrics;
using BB.Features.PlayerTournament.Settings;
using BB.Features.Postcard;
using BB.Features.Quests;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Splash;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications;
using BB.Features.TopPanel;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Features.User.Inventory.TierMultipliers;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Events;
using Core.Threading;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;

namespace BB.App.Hud
{
    /// <summary>
    /// Top-level HUD controller; its own result type is the plain ControllerResultBase, while the
    /// game controllers it hosts report GameResultBase that drives navigation after a game ends.
    /// </summary>
    internal class HudController : ControllerWithResultBase<ControllerResultBase>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("HudController");

        /// <summary>
        /// Carries creation-time input; OnInitialize reads the tutorial context's State to choose
        /// between the scripted tutorial game and the map.
        /// </summary>
        public class Parameters
        {
            public readonly StandaloneTutorialContext StandaloneTutorialContext;

            public Parameters(StandaloneTutorialContext standaloneTutorialContext)
            {
                StandaloneTutorialContext = standaloneTutorialContext;
            }
        }

        private readonly EventStream.IEventStream _eventStream;
        private readonly Game _game;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IControllerFactory _controllerFactory;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly IGlobalViewContext _globalViewContext;
        private readonly IInGameNotificationsManager _inGameNotificationsManager;
        private readonly IGameResultWorkflowManager _gameResultWorkflowManager;
        private readonly IDynamicSplashLoader _dynamicSplashLoader;
        private readonly IInstrumentationFacade _instrumentationFacade;
        private readonly ICityForceUpdateChecker _cityForceUpdateChecker;
        private readonly IHudControllerEventHandler[] _hudControllerEventHandlers;
        private readonly IHudFeaturePreloader[] _hudFeaturePreloaders;
        private readonly IThreadEnvironment _gameThreadEnvironment;
        private readonly IFirstFrameRenderingMonitor _firstFrameRenderingMonitor;
        private readonly IFtueSettings _ftueSettings;
        private readonly StandaloneTutorialContext _standaloneTutorialContext;
        private readonly Func<ChefOpeningType, IChefLoadingMonitoringService> _chefLoadingMonitoringServiceFactory;
        private readonly ITeamsSettings _teamsSettings;
        private readonly IOpenTeamsCommand _openTeamsCommand;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        private readonly INewFriendsCenterMessagesCommunicationService _nfcMessagesCommunicationService;
        private readonly IMapFirstFrameTask _mapFirstFrameTask;

        private readonly ViewContextFactory _viewContextFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMapInitialLoader _mapInitialLoader;
        /// <summary>
        /// One-slot gate shared by game starts, feature starts and ShowMapAsync, so only one
        /// map/game/feature transition runs at a time; it stays taken for the whole time a game or
        /// feature is on screen.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;

        /// <summary>
        /// Parent node of the map panel, game and feature controllers; drawn at order 0, beneath
        /// every other HUD layer.
        /// </summary>
        private ContainerNode _hudCanvas;
        private ContainerNode _popupCanvas;
        private IViewContext _popupViewContext;
        /// <summary>
        /// Null while a game or feature has replaced the map; set again in ShowMapAsync when the
        /// map is recreated.
        /// </summary>
        private MapPanelController _mapPanelController;
        /// <summary>
        /// Holds the running game controller; OnGameExitAsync sets it to null, so event forwarding
        /// to it becomes a no-op between games.
        /// </summary>
        private ControllerWithResultBase<GameResultBase> _gameController;
        private HudFeatureControllerBase _featureController;

        public HudController(
            EventStream.IEventStream eventStream,
            Game game,
            IControllerFactory controllerFactory,
            IOverlayFactory overlayFactory,
            ICitiesRepository citiesRepository,
            ViewContextFactory viewContextFactory,
            IFeaturedSystemViewContext featuredSystemViewContext,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IGlobalViewContext globalViewContext,
            IInGameNotificationsManager inGameNotificationsManager,
            ICreateControllerCommand createControllerCommand,
            IMapInitialLoader mapInitialLoader,
            IGameResultWorkflowManager gameResultWorkflowManager,
            IDynamicSplashLoader dynamicSplashLoader,
            IInstrumentationFacade instrumentationFacade,
            ICityForceUpdateChecker cityForceUpdateChecker,
            IHudControllerEventHandler[] hudControllerEventHandlers,
            IHudFeaturePreloader[] hudFeaturePreloaders,
            IThreadEnvironment gameThreadEnvironment,
            IFirstFrameRenderingMonitor firstFrameRenderingMonitor,
            IFtueSettings ftueSettings,
            Parameters parameters,
            Func<ChefOpeningType, IChefLoadingMonitoringService> chefLoadingMonitoringServiceFactory,
            ITeamsSettings teamsSettings,
            IOpenTeamsCommand openTeamsCommand,
            IPlayerTournamentSettings playerTournamentSettings,
            MonitoringEventAggregator monitoringEventAggregator,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            INewFriendsCenterMessagesCommunicationService nfcMessagesCommunicationService,
            IMapFirstFrameTask mapFirstFrameTask
        )
        {
            _eventStream = eventStream;
            _game = game;
            _controllerFactory = controllerFactory;
            _overlayFactory = overlayFactory;
            _citiesRepository = citiesRepository;
            _viewContextFactory = viewContextFactory;
            _featuredSystemViewContext = featuredSystemViewContext;
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _globalViewContext = globalViewContext;
            _inGameNotificationsManager = inGameNotificationsManager;
            _createControllerCommand = createControllerCommand;
            _mapInitialLoader = mapInitialLoader;
            _gameResultWorkflowManager = gameResultWorkflowManager;
            _dynamicSplashLoader = dynamicSplashLoader;
            _instrumentationFacade = instrumentationFacade;
            _cityForceUpdateChecker = cityForceUpdateChecker;
            _hudControllerEventHandlers = hudControllerEventHandlers;
            _hudFeaturePreloaders = hudFeaturePreloaders;
            _gameThreadEnvironment = gameThreadEnvironment;
            _firstFrameRenderingMonitor = firstFrameRenderingMonitor;
            _ftueSettings = ftueSettings;
            _standaloneTutorialContext = parameters.StandaloneTutorialContext;
            _chefLoadingMonitoringServiceFactory = chefLoadingMonitoringServiceFactory;
            _teamsSettings = teamsSettings;
            _openTeamsCommand = openTeamsCommand;
            _playerTournamentSettings = playerTournamentSettings;
            _monitoringEventAggregator = monitoringEventAggregator;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _nfcMessagesCommunicationService = nfcMessagesCommunicationService;
            _mapFirstFrameTask = mapFirstFrameTask;
            // Initial count 1 makes the semaphore act as a mutex that can be released from a
            // different async flow than the one that took it.
            _semaphore = new SemaphoreSlim(1);
        }

        #region Controller lifecycle

        /// <summary>
        /// InitializeCanvases must run first because it creates _hudCanvas and _popupViewContext,
        /// which the map, game and custom controllers below are parented to or built with.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeCanvases();

            // With the tutorial running the scripted game starts directly, so no map panel exists
            // and the friends-center messages service is not started on this path.
            if (_standaloneTutorialContext.State == StandaloneTutorialState.Running)
            {
                InitializeFtueTutorial(BingoGameMode.Single);
            }
            else
            {
                InitializeMap();
            }

            InitializeCustomControllers();
            InitializeBsnFeatureController();
            InitializePlayerTournamentRoundMetricsController();
        }

        /// <summary>
        /// Draw orders 0 to 4 stack the layers: HUD content, popups, featured-system canvas,
        /// in-game notifications, then the global view context on top.
        /// </summary>
        protected override void OnStart()
        {
            Canvas.AddChildWithDrawOrder(_hudCanvas);
            Canvas.AddChildWithDrawOrder(_popupCanvas, 1);
            Canvas.AddChildWithDrawOrder(_featuredSystemViewContext.Canvas, 2);
            Canvas.AddChildWithDrawOrder(_inGameNotificationsManager.Canvas, 3);
            _globalViewContext.AttachTo(Canvas, 4);

            _instrumentationFacade.MapOpen();

            _firstFrameRenderingMonitor.OnRenderStarted();
            // AddOnce makes OnFirstFrameRendered run on the next frame pulse only, so the
            // first-frame metrics are reported once per start.
            Canvas.GetFramePulse().AddOnce(OnFirstFrameRendered);

            DispatchBubblingEvent(HudControllerStartedEvent.Default);
        }

        /// <summary>
        /// Mirrors OnStart by detaching the same five layers; the canvases themselves stay alive so
        /// a later start can reattach them, and are only disposed in OnDispose.
        /// </summary>
        protected override void OnStop()
        {
            Canvas.RemoveChild(_hudCanvas);
            Canvas.RemoveChild(_popupCanvas);
            Canvas.RemoveChild(_featuredSystemViewContext.Canvas);
            Canvas.RemoveChild(_inGameNotificationsManager.Canvas);
            _globalViewContext.DetachFrom(Canvas);
        }

        /// <summary>
        /// Disposing the semaphore here is why every later Release in this class first checks
        /// DisposeToken: releasing a disposed SemaphoreSlim throws ObjectDisposedException.
        /// </summary>
        protected override void OnDispose()
        {
            _semaphore.Dispose();
            _popupViewContext.Dispose();
            _popupCanvas.Dispose();
            _hudCanvas.Dispose();
            _nfcMessagesCommunicationService.Dispose();
        }

        /// <summary>
        /// Returns true for every event it consumes. Unmatched events go to each registered
        /// IHudControllerEventHandler and then to the base class; handlers get ShowMapAsync as a
        /// callback so they can bring the map back themselves.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case GameStartRequestedEvent evt:
                    // Only the connection settings and city type are taken from the event;
                    // force-update checks and the controller swap happen in StartGameAsync.
                    HandleAsyncEvent(evt, ev => StartGameAsync(ev.CityConnectionSetttings, ev.CityType));
                    return true;
                case FeaturedSystemPaymentEvent evt:
                    _featuredSystemPaymentEventHandler.Handle(this, evt, StopToken);
                    return true;
                case OpenChefEvent evt:
                    HandleAsyncEvent(evt, StartChefAsync);
                    return true;
                case TeamsNavigationEvent evt:
                    OpenTeams(evt.Navigation.Type);
                    return true;
                case TeamsNavigationAsyncEvent evt:
                    HandleAsyncEvent(evt, OpenTeamsAsync);
                    return true;
                case ShowSlotsNewLocationEvent _:
                    DispatchDivingEvent(new OpenSideMenuEvent());
                    return true;
                case ExpandWidgetEvent expandWidgetEvent:
                    // Widget expand and collapse reach the game only while one is running; with no
                    // game the null-conditional drops the event but it still counts as handled.
                    _gameController?.DispatchDivingEvent(expandWidgetEvent);
                    return true;
                case CollapseWidgetEvent collapseWidgetEvent:
                    _gameController?.DispatchDivingEvent(collapseWidgetEvent);
                    return true;
                case LoadCityAsyncEvent _:
                    // Forwarded to the map panel without awaiting; when the map is not present the
                    // event is swallowed.
                    _mapPanelController?.DispatchAsyncEventAsync((LoadCityAsyncEvent)e);
                    return true;
                default:
                    foreach (var eventHandler in _hudControllerEventHandlers)
                    {
                        eventHandler.Handle(
                            e, this, _mapPanelController, _hudCanvas, ShowMapAsync
                        );
                    }
                    
                    return base.HandleEvent(e);
            }
        }
        #endregion
        
        #region Event hadnlers

        /// <summary>
        /// The frame pulse can fire after the controller has stopped or been disposed, so the check
        /// keeps metrics and the splash load from running for a dead controller.
        /// </summary>
        private void OnFirstFrameRendered()
        {
            if (!IsControllerAlive)
            {
                return;
            }
            
            // Elapsed time since app launch, sent as a float; for example a first frame at 4.5 s
            // is reported as 4.5f.
            var secondsSinceAppStart = Time.SinceAppStart.TotalSeconds;

            _monitoringEventAggregator.EventFired.Raise("MAP_FIRST_FRAME");
            // Not awaited, so sending the event never delays the rest of the first-frame work.
            _eventStream.SendImmediatelyAsync(GeneratedEvents.MAP_FIRST_FRAME((float) secondsSinceAppStart));
            Log.Info("MAP_FIRST_FRAME fired");

            _firstFrameRenderingMonitor.OnRenderFinished();

            _mapFirstFrameTask.ProcessFrameRendered();

            // The dynamic splash load is started only after the first map frame is drawn, and it
            // is cancelled with StopToken if the controller stops.
            _dynamicSplashLoader.LoadDynamicSplash(StopToken);
        }
        
        #endregion
        
        #region Map lifecycle

        private void InitializeCanvases()
        {
            _hudCanvas = new ContainerNode(_game) { Id = "HudController._hudCanvas" };
            _popupCanvas = new ContainerNode(_game) { Id = "HudController._popupCanvas" };

            // The popup view context wraps _popupCanvas; it is the context used for popup-level
            // children such as Teams and the currency multiplier controller.
            _popupViewContext = _viewContextFactory(
                _popupCanvas,
                "Hud Popup"
            );
            SetViewContext(_popupViewContext);
        }
        
        /// <summary>
        /// Starts the friends-center messages service only on the map path, while OnDispose
        /// disposes it on both paths.
        /// </summary>
        private void InitializeMap()
        {
            _nfcMessagesCommunicationService.Start();
            // The map panel is created with default parameters and parented to _hudCanvas, making
            // it the controller that the first game or feature later replaces.
            _mapPanelController = _createControllerCommand.CreateAndAddController<MapPanelController, MapPanelController.Parameters>(
                this,
                new MapPanelController.Parameters(),
                viewContext: ViewContext,
                parent: _hudCanvas
            );
        }

        #endregion

        #region Tutorial lifecycle

        /// <summary>
        /// Uses the scripted-round city id from FTUE settings, so the tutorial always opens that
        /// one city in the requested mode.
        /// </summary>
        private void InitializeFtueTutorial(BingoGameMode gameMode)
        {
            var gameParameters = new BingoGameControllerParameters(
                new CityConnectionSettings(
                    _ftueSettings.ScriptedRoundCityId
                ),
                gameMode
            );

            StartGameController<BingoGameController, BingoGameControllerParameters>(gameParameters);
        }
        #endregion

        #region Controllers lifecycle

        /// <summary>
        /// Each helper uses a different view context: the currency multiplier controller uses the
        /// popup context, the teams events controller the main context, and the teams notifications
        /// the featured-system context.
        /// </summary>
        private void InitializeCustomControllers()
        {
            var tmController = _controllerFactory.CreateEx<CurrencyMultiplierUpdateController>()
                .WithContext(_popupViewContext)
                .Build();

            AddController(tmController);
            
            var teamsEventsController = _controllerFactory.CreateEx<TeamsEventsController>()
                .WithContext(ViewContext)
                .Build();
            AddController(teamsEventsController);
            
            _createControllerCommand.CreateAndAddController<TeamsNotificationController>(
                this,
                viewContext: _featuredSystemViewContext.ViewContext
            );
        }

        private void InitializeBsnFeatureController()
        {
            _createControllerCommand.CreateAndAddController<BsnFeatureController>(
                this,
                viewContext: ViewContext
            );
        }

        /// <summary>
        /// Adds the round metrics controller only when the tournament setting enables it; otherwise
        /// nothing is created.
        /// </summary>
        private void InitializePlayerTournamentRoundMetricsController()
        {
            if (_playerTournamentSettings.IsContestsRoundMetricsEnabled)
            {
                _createControllerCommand.CreateAndAddController<PlayerTournamentRoundMetricsController>(this);
            }
        }
        
        #endregion

        #region Game controllers lifecycle

        /// <summary>
        /// Cities that need a client update show the update popup instead of loading. A
        /// non-cancelled start clears _mapPanelController because RemoveAndAdd has already removed
        /// the map.
        /// </summary>
        private async Task StartGameAsync(CityConnectionSettings settings, CityType cityType)
        {
            if (_cityForceUpdateChecker.NeedForceUpdateForCity(settings.CityId))
            {
                await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
                return;
            }
            // Passes true so this start waits for the semaphore, and passes the map panel as the
            // controller to be replaced.
            var operation = await StartGameControllerAsync(settings, cityType, true, _mapPanelController);
            if (!operation.IsCancelled)
            {
                _mapPanelController = null;
            }
        }

        /// <summary>
        /// Used after a game when the navigation asks to open another room; an id missing from the
        /// repository is ignored with no log or error.
        /// </summary>
        private async Task StartGameControllerAsync(int cityId)
        {
            var cityModel = _citiesRepository.Get(cityId);
            if (cityModel != null)
            {
                var settings = new CityConnectionSettings(cityId);
                var operation = await StartGameControllerAsync(settings, cityModel.Type, true, _mapPanelController);
                if (!operation.IsCancelled)
                {
                    _mapPanelController = null;
                }
            }
        }

        /// <summary>
        /// Chooses the game controller from the city type. Bingo always starts in Multiplayer mode
        /// here. An unsupported type is logged and gets the same empty result that the cancellation
        /// paths return.
        /// </summary>
        private Task<OperationResult<ControllerBase>> StartGameControllerAsync(
            CityConnectionSettings settings,
            CityType cityType,
            bool lockGameLoading,
            ControllerBase sourceController
        )
        {
            switch (cityType)
            {
                case CityType.Bingo:
                    var bingoSettings = new BingoGameControllerParameters(settings, BingoGameMode.Multiplayer);
                    return StartGameControllerAsync<BingoGameController, BingoGameControllerParameters>(bingoSettings, lockGameLoading, sourceController);
                case CityType.Slots:
                    var slotsSettings = new SlotsGameControllerParameters(settings);
                    return StartGameControllerAsync<SlotsGameController, SlotsGameControllerParameters>(slotsSettings, lockGameLoading, sourceController);
                default:
                    Log.Error($"Trying to start a game of unsupported type {cityType}");
                    return Task.FromResult(new OperationResult<ControllerBase>());
            }
        }

        /// <summary>
        /// Loads the game under a spinner, swaps it in for sourceController and registers
        /// OnGameExitAsync. The controllerCreated flag lets the finally block raise
        /// LoadingCancelled for "open_city" on every early return or exception.
        /// </summary>
        private async Task<OperationResult<ControllerBase>> StartGameControllerAsync<TGameController, TParameters>(
            TParameters parameters,
            bool lockGameLoading,
            ControllerBase sourceController
        )
            where TGameController : GameController<TParameters>
            where TParameters : GameControllerParametersBase
        {
            var controllerCreated = false;
            try
            {
                // Only bingo cities start the "open_city" loading metric, but the finally block
                // raises the cancellation for any city type.
                if (parameters.CityType == CityType.Bingo)
                {
                    _loadingMonitoringEventAggregator.FeatureLoadingStarted.Raise("open_city");
                }
                
                if (lockGameLoading)
                {
                    try
                    {
                        // Cancellation while waiting returns an empty result without the semaphore
                        // being held, so no release is needed on this path.
                        await _semaphore.WaitAsync(StopToken);
                    }
                    catch (OperationCanceledException)
                    {
                        return new OperationResult<ControllerBase>();
                    }
                }

                // Disposing the overlay at the end of the block hides the spinner once creation
                // finishes or is cancelled, before the swap events are sent.
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    var result = await _createControllerCommand.CreateControllerAsync<TGameController, TParameters>(
                        parameters, 
                        viewContext: ViewContext,
                        parent: _hudCanvas,
                        cancellationToken: StopToken
                    );
                    if (result.IsCancelled)
                    {
                        // Releases only when this call took the semaphore (lockGameLoading) and
                        // disposal has not begun; a swap that skipped the wait leaves it held by
                        // the earlier game.
                        if (lockGameLoading && !DisposeToken.IsCancellationRequested)
                        {
                            _semaphore.Release();
                        }
                        return new OperationResult<ControllerBase>();
                    }

                    _gameController = result.Result;
                }

                // Children see GameEnteringEvent while the source controller is still attached and
                // GameEnteredEvent after the swap; the semaphore stays held until ShowMapAsync
                // runs after the game ends.
                DispatchDivingEvent(GameEnteringEvent.Default);

                RemoveAndAdd(sourceController, _gameController);

                DispatchDivingEvent(GameEnteredEvent.Default);
                this.WaitForResult(_gameController, OnGameExitAsync);
                controllerCreated = true;
                return new OperationResult<ControllerBase>(_gameController);
            }
            finally
            {
                if (!controllerCreated)
                {
                    _loadingMonitoringEventAggregator.LoadingCancelled.Raise("open_city");    
                }
            }
        }

        /// <summary>
        /// Synchronous start used by the tutorial: no semaphore, no spinner and no source
        /// controller to replace, since the game is added directly as a child.
        /// </summary>
        private void StartGameController<TGameController, TParameters>(
            TParameters parameters
        )
            where TGameController : GameController<TParameters>
            where TParameters : GameControllerParametersBase
        {
            _gameController = _createControllerCommand.CreateAndAddController<TGameController, TParameters>(
                    this,
                    parameters,
                    viewContext: ViewContext,
                    parent: _hudCanvas
                );
            DispatchDivingEvent(GameEnteredEvent.Default);

            // Registering the exit callback is deferred through the game thread environment
            // instead of being done inline.
            _gameThreadEnvironment.MarshalAsync(() => this.WaitForResult(_gameController, OnGameExitAsync));
        }

        /// <summary>
        /// Runs when a game ends. It waits for the global view context, clears _gameController,
        /// raises LoadingCancelled for "open_city" and preloads the target map sections before
        /// navigation is decided.
        /// </summary>
        private async Task OnGameExitAsync(
            ControllerBase sender,
            GameResultBase result
        )
        {
            var viewContextOperation = await _globalViewContext.GetViewContextAsync();
            // If the view context request was cancelled or this controller already died, the game
            // result is dropped and no navigation happens.
            if (viewContextOperation.IsCancelled || IsControllerDead)
            {
                return;
            }

            using (_overlayFactory.Show(viewContextOperation.Result, OverlaySettings.SpinnerWithFadeOverlay))
            {
                _gameController = null;
                _loadingMonitoringEventAggregator.LoadingCancelled.Raise("open_city");
                var initialLoadOperation = await _mapInitialLoader.LoadSectionsAsync(result.TargetMap,
                    result.GameInfo.CityId);
                // A failed section load replaces the result with null, so
                // ProcessGameResultNavigationAsync and the workflow manager receive null instead
                // of the game's result.
                if (!initialLoadOperation.Completed)
                {
                    result = null;
                }
            }

            await ProcessGameResultNavigationAsync(sender, result);
        }

        /// <summary>
        /// The workflow manager decides from the result. With ShowMap, the map returns with
        /// postcard and auto-start flags and may then open the next room. With SwapGameControllers,
        /// the next game replaces the current one directly. When neither flag is set, nothing
        /// happens.
        /// </summary>
        private async Task ProcessGameResultNavigationAsync(ControllerBase currentGameController,
            GameResultBase result)
        {
            Log.Info($"Process GameResult Navigation [{result}]");
            var resultNavigation = _gameResultWorkflowManager.GetGameResultNavigation(result);
            if (resultNavigation.ShowMap)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    await ShowMapAsync(
                        currentGameController,
                        new MapPanelController.Parameters(
                            result,
                            resultNavigation.ShowPostcard,
                            resultNavigation.ShowMapThenStartGame
                        ),
                        GameExitEvent.Default
                    );
                }

                // Sent after the map is shown. The liveness check that follows is needed because
                // handling this bubbling event can stop or dispose this controller.
                DispatchBubblingEvent(new GameCompleteEvent(result));
                
                if (!IsControllerAlive)
                {
                    return;
                }
            
                if (_cityForceUpdateChecker.NeedForceUpdateForCity(resultNavigation.TargetCityId))
                {
                    await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
                    return;
                }
                
                // A follow-up game starts only when both flags are set. That start goes through
                // the semaphore, which ShowMapAsync has just released.
                if (resultNavigation.ShowMapThenStartGame && resultNavigation.OpenRoom)
                {
                    await StartGameControllerAsync(resultNavigation.TargetCityId);
                }
            }
            else if (resultNavigation.SwapGameControllers)
            {
                // A target city that needs an update cannot be swapped to directly, so the map is
                // shown first (which releases the semaphore) and then the update popup appears
                // over it.
                if (_cityForceUpdateChecker.NeedForceUpdateForCity(resultNavigation.TargetCityId))
                {
                    await ShowMapAsync(
                        currentGameController,
                        new MapPanelController.Parameters(result),
                        GameExitEvent.Default
                    );
                    
                    await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
                    return;
                }
                
                await SwapGameControllersAsync(currentGameController, resultNavigation.TargetCityId);
            }
        }

        /// <summary>
        /// Passes false for lockGameLoading because the outgoing game still holds the one-slot
        /// semaphore; waiting on it here would never finish. The new game takes over that hold
        /// until its own exit shows the map.
        /// </summary>
        private Task SwapGameControllersAsync(ControllerBase currentGameController, int cityId)
        {
            var cityModel = _citiesRepository.Get(cityId);
            if (cityModel == null)
            {
                Log.Error($"Trying to open city that doesn't exist {cityId}");
                return TaskUtils.CompletedTask;
            }

            var cityConnectionSettings = new CityConnectionSettings(cityId);
            return StartGameControllerAsync(
                cityConnectionSettings,
                cityModel.Type,
                false,
                currentGameController
            );
        }
        
        #endregion

        #region Map controllers

        /// <summary>
        /// Creates a new map panel under a token that cancels on either dispose or stop. On success
        /// it replaces currentController and dispatches the given event. The semaphore is released
        /// whether or not creation completed, unless disposal has begun.
        /// </summary>
        private async Task ShowMapAsync(ControllerBase currentController, MapPanelController.Parameters parameters,
            IEvent divingEvent)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(DisposeToken, StopToken))
            {
                var result = await _createControllerCommand.CreateControllerAsync<MapPanelController, MapPanelController.Parameters>(
                    parameters,
                    viewContext: ViewContext,
                    parent: _hudCanvas,
                    cancellationToken: linkedTokenSource.Token
                );
                if (result.IsCompleted)
                {
                    // Reaching the map ends any pending "open_city" loading measurement.
                    _loadingMonitoringEventAggregator.LoadingCancelled.Raise("open_city");
                    _mapPanelController = result.Result;
                    RemoveAndAdd(currentController, _mapPanelController);
                    DispatchDivingEvent(divingEvent);
                }

                if (!DisposeToken.IsCancellationRequested)
                {
                    _semaphore.Release();
                }
            }
        }

        #endregion

        #region Features lifecycle

        /// <summary>
        /// The chef loading-monitoring service starts before preloading and is disposed on preload
        /// failure, on stop, on a cancelled start, or when the chef controller returns its result.
        /// </summary>
        private async Task StartChefAsync(OpenChefEvent openChefEvent)
        {
            var loadingMonitoringService = _chefLoadingMonitoringServiceFactory(ChefOpeningType.Default);
            loadingMonitoringService.Start();
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // First throws InvalidOperationException if no registered preloader accepts the
                // event; only the first matching preloader is used.
                var preloader = _hudFeaturePreloaders.First(p => p.CanPreload(openChefEvent));
                var preloadResult = await preloader.PreloadAsync(openChefEvent, StopToken);
                // A false preload result or a stop during preload ends the flow before the
                // semaphore is taken, so no release is needed.
                if (!preloadResult || StopToken.IsCancellationRequested)
                {
                    loadingMonitoringService.Dispose();
                    return;
                }
            }

            var parameters = new ChefFeatureController.Parameters(openChefEvent.LinkAction, openChefEvent.OpenSource);
            var operation = await StartFeatureControllerAsync<ChefFeatureController, ChefFeatureController.Parameters>(
                _mapPanelController, parameters
            );

            if (operation.IsCancelled)
            {
                loadingMonitoringService.Dispose();
                return;
            }

            // The continuation only disposes the monitoring service. Map restoration on exit is
            // handled separately by OnFeatureExitAsync, which StartFeatureControllerAsync
            // registers.
            this.WaitForResult(operation.Result, (c, r) =>
            {
                loadingMonitoringService.Dispose();
                return Task.CompletedTask;
            });
            // The map was removed by RemoveAndAdd inside StartFeatureControllerAsync, so the
            // reference is cleared until ShowMapAsync recreates it.
            _mapPanelController = null;
        }
        
        /// <summary>
        /// Does nothing when the Teams feature is off. The command is not awaited, and Teams opens
        /// in the popup context and canvas, on top of whatever holds the HUD canvas.
        /// </summary>
        private void OpenTeams(TeamNavigationType navigationType)
        {
            if (!_teamsSettings.IsFeatureActive)
            {
                return;
            }
            var model = TeamNavigationModel.Create(navigationType);
            _openTeamsCommand.ExecuteAsync(this, model, _popupViewContext, _popupCanvas, StopToken);
        }

        /// <summary>
        /// Task-returning variant so HandleAsyncEvent can await it; it uses the navigation model
        /// carried by the event instead of building one from a type.
        /// </summary>
        private Task OpenTeamsAsync(TeamsNavigationAsyncEvent teamsNavigationAsyncEvent)
        {
            if (!_teamsSettings.IsFeatureActive)
            {
                return Task.CompletedTask;
            }
            return _openTeamsCommand.ExecuteAsync(this, teamsNavigationAsyncEvent.Navigation, _popupViewContext, _popupCanvas, StopToken);
        }
        
        /// <summary>
        /// Takes the semaphore, creates the feature under a spinner and swaps it in for
        /// sourceController. The semaphore is not released on success; OnFeatureExitAsync returns
        /// it through ShowMapAsync.
        /// </summary>
        private async Task<OperationResult<HudFeatureControllerBase>> StartFeatureControllerAsync<TController, TParameters>(
            ControllerBase sourceController,
            TParameters parameters
        )
            where TController : HudFeatureControllerBase
        {
            try
            {
                await _semaphore.WaitAsync(StopToken);
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<HudFeatureControllerBase>();
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _createControllerCommand.CreateControllerAsync<TController, TParameters>(
                    parameters,
                    viewContext: ViewContext,
                    parent: _hudCanvas
                );
                
                // A cancelled creation returns the semaphore right away, unless disposal has
                // begun, and leaves sourceController attached.
                if (result.IsCancelled)
                {
                    if (!DisposeToken.IsCancellationRequested)
                    {
                        _semaphore.Release();
                    }
                    return new OperationResult<HudFeatureControllerBase>();
                }

                _featureController = result.Result;
            }

            RemoveAndAdd(sourceController, _featureController);
            DispatchDivingEvent(FeatureEnterEvent.Default);
            this.WaitForResult(_featureController, OnFeatureExitAsync);
            return new OperationResult<HudFeatureControllerBase>(_featureController);
        }

        /// <summary>
        /// Rebuilds the map from the feature's result under a spinner. ShowMapAsync removes the
        /// feature controller, dispatches FeatureExitEvent and releases the semaphore taken in
        /// StartFeatureControllerAsync.
        /// </summary>
        private async Task OnFeatureExitAsync(
            ControllerBase sender,
            FeatureResult result
        )
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await ShowMapAsync(
                    sender,
                    new MapPanelController.Parameters(
                        result
                    ),
                    FeatureExitEvent.Default
                );
            }
        }

        #endregion
    }
}
