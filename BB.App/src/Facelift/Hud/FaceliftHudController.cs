/*
 * Runs the top-level screen, which switches between a map panel, game controllers and HUD feature
 * screens, and stacks the HUD, popup, featured-system, notification and global canvases on this
 * controller's canvas. On initialize it either starts a scripted tutorial bingo round or creates
 * the map panel, then adds the helper controllers. Incoming events start games, the chef feature
 * or teams screens. A one-slot semaphore is taken when a game or feature starts and is released
 * once the map panel is shown again, so these transitions run one at a time. On a game's exit,
 * world assets are reloaded and the result workflow chooses the next screen; on a feature's exit,
 * the map comes back.
 */
namespace BB.App.Facelift.Hud
{
    using BB.App.Events;
    using BB.App.EventStreaming;
    using BB.App.Facelift.Map;
    using BB.App.Facelift.World;
    using BB.App.Features;
    using BB.App.Games;
    using BB.App.Hud;
    using BB.App.Map;
    using BB.App.StandaloneTutorial.Infrastructure;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features;
    using BB.Features.Bsn;
    using BB.Features.Chef.Infrastructure.Monitoring;
    using BB.Features.City;
    using BB.Features.City.Events;
    using BB.Features.City.Models;
    using BB.Features.Communication;
    using BB.Features.Communication.City;
    using BB.Features.Events;
    using BB.Features.Facelift.World.Islands.Animations;
    using BB.Features.Ftue.Infrastructure;
    using BB.Features.FeaturedSystem;
    using BB.Features.FeaturedSystem.Payments;
    using BB.Features.InGameNotifications;
    using BB.Features.LoadingMonitoring;
    using BB.Features.Monitoring;
    using BB.Features.Postcard;
    using BB.Features.Splash;
    using BB.Features.Teams.Common;
    using BB.Features.Teams.Common.Commands;
    using BB.Features.Teams.Common.Events;
    using BB.Features.Teams.Common.Models;
    using BB.Features.User.Inventory;
    using BB.Features.User.Inventory.TierMultipliers;
    using BB.Features.Views;
    using Core;
    using Core.Threading;
    using Core.Utils;
    using Ioc;
    using Monosyne;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using EventStream;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using static MonosyneExt.Utils.NodeUtils;
    using static PackageAttributes.Events;

    internal class FaceliftHudController : ControllerWithResultBase<ControllerResultBase>
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("FaceliftHudController");

        /// <summary>
        /// Construction arguments from whoever creates this controller. They carry only the
        /// tutorial context, which OnInitialize reads to choose between a scripted round and the
        /// map.
        /// </summary>
        public class Parameters
        {
            public readonly StandaloneTutorialContext StandaloneTutorialContext;

            public Parameters(StandaloneTutorialContext standaloneTutorialContext)
            {
                StandaloneTutorialContext = standaloneTutorialContext;
            }
        }

        private readonly IEventStream _eventStream;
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
        private readonly IHudFeaturePreloader[] _hudFeaturePreloaders;
        private readonly IThreadEnvironment _gameThreadEnvironment;
        private readonly IFirstFrameRenderingMonitor _firstFrameRenderingMonitor;
        private readonly IFtueSettings _ftueSettings;
        private readonly StandaloneTutorialContext _standaloneTutorialContext;
        private readonly Func<ChefOpeningType, IChefLoadingMonitoringService> _chefLoadingMonitoringServiceFactory;
        private readonly IOpenTeamsCommand _openTeamsCommand;
        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        private readonly IIslandsAnimationEventsHolder _islandsAnimationEventsHolder;
        private readonly IMapFirstFrameTask _mapFirstFrameTask;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IWorldInitialAssetsLoader _worldLoader;
        /// <summary>
        /// Gates map-to-game and map-to-feature transitions. It is taken when a game or feature
        /// starts and stays held while that screen is active. ShowMapAsync releases it, and so does
        /// a cancelled creation. Releases are skipped once DisposeToken is cancelled, because
        /// OnDispose disposes it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;

        /// <summary>
        /// Holds the map panel and the game or feature controllers; the popup canvas is layered
        /// above it.
        /// </summary>
        private ContainerNode _hudCanvas;
        private ContainerNode _popupCanvas;
        private IViewContext _popupViewContext;
        /// <summary>
        /// Set while the map panel is the active screen. It is cleared after the map is swapped out
        /// for a game or the chef feature, so later events are not forwarded to a removed map.
        /// </summary>
        private FaceliftMapPanelController _mapPanelController;
        /// <summary>
        /// The running game, assigned once creation succeeds and cleared in OnGameExitAsync before
        /// world assets reload.
        /// </summary>
        private ControllerWithResultBase<GameResultBase> _gameController;
        /// <summary>
        /// The last feature controller started; its result leads back to the map through
        /// OnFeatureExitAsync.
        /// </summary>
        private HudFeatureControllerBase _featureController;

        public FaceliftHudController(
            IEventStream eventStream,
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
            IWorldInitialAssetsLoader worldLoader,
            IGameResultWorkflowManager gameResultWorkflowManager,
            IDynamicSplashLoader dynamicSplashLoader,
            IInstrumentationFacade instrumentationFacade,
            ICityForceUpdateChecker cityForceUpdateChecker,
            IHudFeaturePreloader[] hudFeaturePreloaders,
            IThreadEnvironment gameThreadEnvironment,
            IFirstFrameRenderingMonitor firstFrameRenderingMonitor,
            IFtueSettings ftueSettings,
            Parameters parameters,
            Func<ChefOpeningType, IChefLoadingMonitoringService> chefLoadingMonitoringServiceFactory,
            IOpenTeamsCommand openTeamsCommand,
            MonitoringEventAggregator monitoringEventAggregator,
            IIslandsAnimationEventsHolder islandsAnimationEventsHolder,
            IMapFirstFrameTask mapFirstFrameTask)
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
            _worldLoader = worldLoader;

            _gameResultWorkflowManager = gameResultWorkflowManager;
            _dynamicSplashLoader = dynamicSplashLoader;
            _instrumentationFacade = instrumentationFacade;
            _cityForceUpdateChecker = cityForceUpdateChecker;
            _hudFeaturePreloaders = hudFeaturePreloaders;
            _gameThreadEnvironment = gameThreadEnvironment;
            _firstFrameRenderingMonitor = firstFrameRenderingMonitor;
            _ftueSettings = ftueSettings;
            _standaloneTutorialContext = parameters.StandaloneTutorialContext;

            _chefLoadingMonitoringServiceFactory = chefLoadingMonitoringServiceFactory;
            _openTeamsCommand = openTeamsCommand;
            _monitoringEventAggregator = monitoringEventAggregator;
            _islandsAnimationEventsHolder = islandsAnimationEventsHolder;
            _mapFirstFrameTask = mapFirstFrameTask;

            // With an initial count of 1, the first Wait or WaitAsync passes at once and later
            // ones wait for a Release.
            _semaphore = new SemaphoreSlim(1);
        }

        /// <summary>
        /// The canvases and popup view context are created first, because the map, the tutorial
        /// game and the helper controllers below are given _hudCanvas and view contexts.
        /// </summary>
        protected override void OnInitialize()
        {
            InitializeCanvases();

            // In a running standalone tutorial no map panel is created, so _mapPanelController
            // stays null until a game exits to the map.
            if (_standaloneTutorialContext.State == StandaloneTutorialState.Running)
            {
                InitializeFtueTutorial(BingoGameMode.ScriptedRound);
            }
            else
            {
                InitializeMap();
            }

            InitializeCustomControllers();
            InitializeBsnFeatureController();
        }

        protected override void OnStart()
        {
            // Canvases are added in rising draw order (the HUD with no number, then 1 to 4), which
            // layers popups, featured-system views, in-game notifications and the global view
            // context in that sequence.
            Canvas.AddChildWithDrawOrder(_hudCanvas);
            Canvas.AddChildWithDrawOrder(_popupCanvas, 1);
            Canvas.AddChildWithDrawOrder(_featuredSystemViewContext.Canvas, 2);
            Canvas.AddChildWithDrawOrder(_inGameNotificationsManager.Canvas, 3);

            _globalViewContext.AttachTo(Canvas, 4);

            _instrumentationFacade.MapOpen();

            // Starts first-frame timing. The callback is queued a single time on the frame pulse,
            // and the measurement finishes there.
            _firstFrameRenderingMonitor.OnRenderStarted();
            Canvas.GetFramePulse().AddOnce(OnFirstFrameRendered);

            // Tells ancestor controllers that the HUD has started, after its canvases are
            // attached.
            DispatchBubblingEvent(HudControllerStartedEvent.Default);
        }

        protected override void OnStop()
        {
            // Only detaches what OnStart attached; disposal happens in OnDispose.
            Canvas.RemoveChild(_hudCanvas);
            Canvas.RemoveChild(_popupCanvas);
            Canvas.RemoveChild(_featuredSystemViewContext.Canvas);
            Canvas.RemoveChild(_inGameNotificationsManager.Canvas);

            _globalViewContext.DetachFrom(Canvas);
        }

        protected override void OnDispose()
        {
            // Releases elsewhere check DisposeToken before calling Release, so they don't touch
            // this disposed semaphore afterwards.
            _semaphore.Dispose();

            _popupViewContext.Dispose();
            _popupCanvas.Dispose();
            _hudCanvas.Dispose();
        }

        /// <summary>
        /// Returns true for each event type handled here, so those events are not passed on; all
        /// others go to the base handler. Async handlers hand their tasks to HandleAsyncEvent.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case GameStartRequestedEvent ev:
                    // The lambda ignores its argument and reads the connection settings and city
                    // type from the captured ev.
                    HandleAsyncEvent(ev, _ => StartGameAsync(ev.CityConnectionSetttings, ev.CityType));
                    return true;
                case FeaturedSystemPaymentEvent ev:
                    // Passes this controller and StopToken, so payment handling runs under this
                    // HUD until it stops.
                    _featuredSystemPaymentEventHandler.Handle(this, ev, StopToken);
                    return true;
                case OpenChefEvent ev:

                    HandleAsyncEvent(ev, StartChefAsync);
                    return true;
                case TeamsNavigationEvent ev:
                    // The synchronous variant starts the teams command without awaiting it; the
                    // async variant below returns the task instead.
                    OpenTeams(ev.Navigation.Type);
                    return true;
                case TeamsNavigationAsyncEvent ev:
                    HandleAsyncEvent(ev, OpenTeamsAsync);
                    return true;
                case LoadCityAsyncEvent ev:
                    // Forwarded only while a map panel is active; with none, the event is still
                    // reported as handled.
                    _mapPanelController?.DispatchAsyncEventAsync(ev);
                    return true;
            }

            return base.HandleEvent(e);
        }

        private void OpenTeams(TeamNavigationType navigationType)
        {
            // Builds the model from the navigation type alone. The command opens teams in the
            // popup view context and canvas, which sit above the HUD.
            var model = TeamNavigationModel.Create(navigationType, false);
            _openTeamsCommand.ExecuteAsync(this, model, _popupViewContext, _popupCanvas, StopToken);
        }

        private Task OpenTeamsAsync(TeamsNavigationAsyncEvent teamsNavigationAsyncEvent)
        {
            return _openTeamsCommand.ExecuteAsync(this, teamsNavigationAsyncEvent.Navigation, _popupViewContext, _popupCanvas, StopToken);
        }

        /// <summary>
        /// Runs from the frame pulse and is checked for liveness, since the controller may already
        /// be gone. It reports seconds since app start as a float (12.3456 s becomes 12.3456f),
        /// then ends first-frame monitoring, notifies the map first-frame task and starts loading
        /// the dynamic splash.
        /// </summary>
        private void OnFirstFrameRendered()
        {
            if (IsControllerAlive)
            {
                var firstFrameRenderedTime = Time.SinceAppStart.TotalSeconds;
                _monitoringEventAggregator.EventFired.Raise("MAP_FIRST_FRAME");
                _eventStream.SendImmediatelyAsync(GeneratedEvents.MAP_FIRST_FRAME((float)firstFrameRenderedTime));
                Log.Info("MAP_FIRST_FRAME fired");

                _firstFrameRenderingMonitor.OnRenderFinished();
                _mapFirstFrameTask.ProcessFrameRendered();
                _dynamicSplashLoader.LoadDynamicSplash(StopToken);
            }
        }

        /// <summary>
        /// Node Ids join class and field names, e.g. "FaceliftHudController._hudCanvas". The popup
        /// view context is registered through SetViewContext right after it is built on the popup
        /// canvas.
        /// </summary>
        private void InitializeCanvases()
        {
            _hudCanvas = new ContainerNode(_game) { Id = $"{nameof(FaceliftHudController)}.{nameof(_hudCanvas)}" };
            _popupCanvas = new ContainerNode(_game) { Id = $"{nameof(FaceliftHudController)}.{nameof(_popupCanvas)}" };
            _popupViewContext = _viewContextFactory(_popupCanvas, "Hud Popup");
            SetViewContext(_popupViewContext);
        }

        private void InitializeMap()
        {
            // Built with the parameterless constructor, unlike the maps rebuilt in ShowMapAsync,
            // which get a game or feature result. It is added directly because nothing is shown
            // yet that it must replace.
            var parameters = new FaceliftMapPanelController.Parameters();
            _mapPanelController = _createControllerCommand.CreateAndAddController<FaceliftMapPanelController, FaceliftMapPanelController.Parameters>(
                this,
                parameters,
                viewContext: ViewContext,
                canvas: _hudCanvas);
        }

        /// <summary>
        /// Connects to the scripted-round city from the FTUE settings, with the same "lobby"
        /// argument used for every city connection here, and starts it synchronously during
        /// initialization.
        /// </summary>
        private void InitializeFtueTutorial(BingoGameMode gameMode)
        {
            var parameters = new BingoGameControllerParameters(
                new CityConnectionSettings(_ftueSettings.ScriptedRoundCityId, "lobby"), gameMode);
            StartGameController<BingoGameController, BingoGameControllerParameters>(parameters);
        }

        /// <summary>
        /// Helper controllers that stay for the HUD's lifetime; the currency multiplier one gets
        /// the popup view context, the teams events one gets ViewContext.
        /// </summary>
        private void InitializeCustomControllers()
        {
            var currencyMultiplierUpdateController = _controllerFactory
                .CreateEx<CurrencyMultiplierUpdateController>()
                .WithContext(_popupViewContext)
                .Build();

            AddController(currencyMultiplierUpdateController);

            var teamsEventsController = _controllerFactory
                .CreateEx<TeamsEventsController>()
                .WithContext(ViewContext)
                .Build();

            AddController(teamsEventsController);
        }

        private void InitializeBsnFeatureController()
        {
            _createControllerCommand.CreateAndAddController<BsnFeatureController>(this, viewContext: ViewContext);
        }

        /// <summary>
        /// The force-update check comes first: if the city needs an update, only the popup is shown
        /// and no game starts or locks. Otherwise the map panel is passed as the controller to
        /// replace. If the start is not cancelled the map has been removed, so the field is
        /// cleared.
        /// </summary>
        private async Task StartGameAsync(CityConnectionSettings settings, CityType cityType)
        {
            if (_cityForceUpdateChecker.NeedForceUpdateForCity(settings.CityId))
            {
                await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
            }
            else
            {
                var result = await StartGameControllerAsync(settings, cityType, true, _mapPanelController);
                if (!result.IsCancelled)
                {
                    _mapPanelController = null;
                }
            }
        }

        /// <summary>
        /// Starts a game from a city id after returning to the map; an id the repository doesn't
        /// know does nothing. It passes lockGameLoading true because ShowMapAsync has already
        /// released the semaphore.
        /// </summary>
        private async Task StartGameControllerAsync(int cityId)
        {
            var model = _citiesRepository.Get(cityId);
            if (model != null)
            {
                var settings = new CityConnectionSettings(cityId, "lobby");
                var result = await StartGameControllerAsync(settings, model.Type, true, _mapPanelController);
                if (!result.IsCancelled)
                {
                    _mapPanelController = null;
                }
            }
        }

        /// <summary>
        /// Chooses the controller by city type: Bingo in regular mode, or Slots. Any other type is
        /// logged and returns an empty result without touching the semaphore.
        /// </summary>
        private Task<OperationResult<ControllerBase>> StartGameControllerAsync(
            CityConnectionSettings settings, CityType cityType, bool lockGameLoading, ControllerBase sourceController)
        {
            switch (cityType)
            {
                case CityType.Bingo:
                    var bingoGameParams = new BingoGameControllerParameters(settings, gameMode: BingoGameMode.Regular);
                    return StartGameControllerAsync<BingoGameController, BingoGameControllerParameters>(bingoGameParams, lockGameLoading, sourceController);
                case CityType.Slots:
                    var slotsGameParams = new SlotsGameControllerParameters(settings);
                    return StartGameControllerAsync<SlotsGameController, SlotsGameControllerParameters>(slotsGameParams, lockGameLoading, sourceController);
                default:
                    Log.Error($"Trying to start a game of unsupported type {cityType}");
                    return Task.FromResult(new OperationResult<ControllerBase>());
            }
        }

        /// <summary>
        /// With lockGameLoading, the semaphore is awaited first, so a second start waits until the
        /// map is back; a stop while waiting returns an empty result. The spinner covers only
        /// creation. After it, GameEnteringEvent, the swap of sourceController for the game and
        /// GameEnteredEvent run in that order, and the game's result goes to OnGameExitAsync. On
        /// success the semaphore stays held.
        /// </summary>
        private async Task<OperationResult<ControllerBase>> StartGameControllerAsync<TGameController, TParameters>(
            TParameters parameters, bool lockGameLoading, ControllerBase sourceController)
            where TGameController : GameController<TParameters>
            where TParameters : GameControllerParametersBase
        {
            if (lockGameLoading)
            {
                try
                {
                    await _semaphore.WaitAsync(StopToken);
                }
                catch (OperationCanceledException)
                {
                    return new OperationResult<ControllerBase>();
                }
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var gameResult = await _createControllerCommand.CreateControllerAsync<TGameController, TParameters>(
                    parameters,
                    viewContext: ViewContext,
                    canvas: _hudCanvas,
                    stopToken: StopToken);

                if (gameResult.IsCancelled)
                {
                    // Releases only a lock this call took. Swaps pass false because they run while
                    // the previous game still holds the lock.
                    if (lockGameLoading && !DisposeToken.IsCancellationRequested)
                    {
                        _semaphore.Release();
                    }
                    return new OperationResult<ControllerBase>();
                }

                _gameController = gameResult.Result;
            }

            DispatchDivingEvent(GameEnteringEvent.Default);
            RemoveAndAdd(sourceController, _gameController);
            DispatchDivingEvent(GameEnteredEvent.Default);
            WaitForResult<GameResultBase>(_gameController, OnGameExitAsync);
            return new OperationResult<ControllerBase>(_gameController);
        }

        /// <summary>
        /// Wait blocks the calling thread. During OnInitialize nothing holds the semaphore, so it
        /// passes at once. Unlike the async path, there is no spinner and no GameEnteringEvent.
        /// </summary>
        private void StartGameController<TGameController, TParameters>(TParameters parameters)
            where TGameController : GameController<TParameters>
            where TParameters : GameControllerParametersBase
        {
            // Tutorial path: the semaphore is taken and the game is created and added synchronously.
            // The result wait is deferred to the game thread.
            _semaphore.Wait();
            _gameController = _createControllerCommand.CreateAndAddController<TGameController, TParameters>(this, parameters, viewContext: ViewContext, canvas: _hudCanvas);
            DispatchDivingEvent(GameEnteredEvent.Default);
            _gameThreadEnvironment.MarshalAsync(() => WaitForResult<GameResultBase>(_gameController, OnGameExitAsync));
        }

        /// <summary>
        /// The spinner goes on the global view context, which is obtained asynchronously; if that
        /// is cancelled or this controller is dead, the exit is dropped. A failed world load
        /// replaces the result with null, so navigation is decided from a null result.
        /// </summary>
        private async Task OnGameExitAsync(ControllerBase sender, GameResultBase result)
        {
            var loadingOperation = await _globalViewContext.GetViewContextAsync();
            if (loadingOperation.IsCancelled || IsControllerDead)
            {
                return;
            }

            using (_overlayFactory.Show(loadingOperation.Result, OverlaySettings.SpinnerWithFadeOverlay))
            {
                _gameController = null;

                var loadResult = await _worldLoader.LoadAsync(StopToken);
                if (!loadResult.Completed)
                {
                    result = null;
                }
            }

            await ProcessGameResultNavigationAsync(sender, result);
        }

        /// <summary>
        /// With ShowMap, the map is rebuilt with the postcard and open-room flags and
        /// GameCompleteEvent is raised. Then either the update popup is shown or, only when both
        /// ShowMapThenStartGame and OpenRoom are set, the target city starts. With
        /// SwapGameControllers, the game is replaced directly, or the map is shown first when the
        /// target needs an update. With neither flag, nothing here changes the screen.
        /// </summary>
        private async Task ProcessGameResultNavigationAsync(ControllerBase currentGameController, GameResultBase result)
        {
            var resultNavigation = _gameResultWorkflowManager.GetGameResultNavigation(result);
            if (resultNavigation.ShowMap)
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
                {
                    await ShowMapAsync(currentGameController,
                        new FaceliftMapPanelController.Parameters(
                            result,
                            shouldShowPostcardWhenInitialized: resultNavigation.ShowPostcard,
                            shouldOpenRoomOnPostcardShowing: resultNavigation.OpenRoom),
                        GameExitEvent.Default);
                }

                DispatchBubblingEvent(new GameCompleteEvent(result));

                // Stops here if the controller died while the map was built or GameCompleteEvent
                // was handled.
                if (!IsControllerAlive) return;

                if (_cityForceUpdateChecker.NeedForceUpdateForCity(resultNavigation.TargetCityId))
                {
                    await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
                }
                else if (resultNavigation.ShowMapThenStartGame && resultNavigation.OpenRoom)
                {
                    // Takes again the semaphore that ShowMapAsync released just before.
                    await StartGameControllerAsync(resultNavigation.TargetCityId);
                }
            }
            else if (resultNavigation.SwapGameControllers)
            {
                if (_cityForceUpdateChecker.NeedForceUpdateForCity(resultNavigation.TargetCityId))
                {
                    // Showing the map first replaces the exited game and releases the held
                    // semaphore before the update popup appears.
                    await ShowMapAsync(currentGameController, new FaceliftMapPanelController.Parameters(result), GameExitEvent.Default);
                    await _cityForceUpdateChecker.ShowUpdatePopupAsync(ViewContext, StopToken);
                }
                else
                {
                    await SwapGameControllersAsync(currentGameController, resultNavigation.TargetCityId);
                }
            }
        }

        /// <summary>
        /// Starts the target city in place of the current game with lockGameLoading false, using
        /// the semaphore still held from the earlier start. An unknown city id is logged and leaves
        /// the current controller in place.
        /// </summary>
        private Task SwapGameControllersAsync(ControllerBase currentGameController, int cityId)
        {
            var model = _citiesRepository.Get(cityId);
            if (model == null)
            {
                Log.Error($"Trying to open city that doesn't exist {cityId}");
                return TaskUtils.CompletedTask;
            }
            var settings = new CityConnectionSettings(cityId, "lobby");
            return StartGameControllerAsync(settings, model.Type, false, currentGameController);
        }

        /// <summary>
        /// Creates the map under a token linked to DisposeToken and StopToken, so either one
        /// cancels creation. On success the map replaces currentController and the given diving
        /// event (GameExitEvent or FeatureExitEvent) is dispatched. The semaphore is released
        /// whether or not the map was created, which ends the transition begun by a game or feature
        /// start.
        /// </summary>
        private async Task ShowMapAsync(ControllerBase currentController, FaceliftMapPanelController.Parameters parameters, IEvent divingEvent)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(DisposeToken, StopToken))
            {
                var operation = await _createControllerCommand.CreateControllerAsync<FaceliftMapPanelController, FaceliftMapPanelController.Parameters>(
                    parameters,
                    viewContext: ViewContext,
                    canvas: _hudCanvas,
                    stopToken: linkedTokenSource.Token);

                if (operation.IsCompleted)
                {
                    _mapPanelController = operation.Result;
                    RemoveAndAdd(currentController, _mapPanelController);
                    DispatchDivingEvent(divingEvent);
                }

                if (!DisposeToken.IsCancellationRequested)
                {
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Loading monitoring starts before preloading. It is disposed on each early exit or, on
        /// success, when the chef controller yields its result. The first preloader whose
        /// CanPreload accepts the event does the work; First throws InvalidOperationException if
        /// none matches.
        /// </summary>
        private async Task StartChefAsync(OpenChefEvent openChefEvent)
        {
            var loadingMonitoringService = _chefLoadingMonitoringServiceFactory(ChefOpeningType.Hud);
            loadingMonitoringService.Start();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var preloadResult = await _hudFeaturePreloaders
                    .First(p => p.CanPreload(openChefEvent))
                    .PreloadAsync(openChefEvent, StopToken);

                // A failed preload, or a stop during it, leaves the map in place with no semaphore
                // taken.
                if (!preloadResult || StopToken.IsCancellationRequested)
                {
                    loadingMonitoringService.Dispose();
                    return;
                }
            }

            var chefScreenParameters = new ChefFeatureController.Parameters(openChefEvent.LinkAction, openChefEvent.OpenSource);
            var chefOperation = await StartFeatureControllerAsync<ChefFeatureController, ChefFeatureController.Parameters>(
                _mapPanelController, chefScreenParameters);

            if (chefOperation.IsCancelled)
            {
                loadingMonitoringService.Dispose();
                return;
            }

            // This result wait is added to the one registered in StartFeatureControllerAsync and
            // only ends monitoring. The feature replaced the map panel, so its field is cleared.
            WaitForResult<FeatureResult>(chefOperation.Result, OnChefScreenShownAsync);
            _mapPanelController = null;
            return;

            Task OnChefScreenShownAsync(ControllerBase c, FeatureResult r)
            {
                loadingMonitoringService.Dispose();
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Acquires the semaphore; a stop while waiting returns an empty result. It then creates
        /// the feature under a spinner, replaces sourceController with it, dispatches
        /// FeatureEnterEvent and sends its result to OnFeatureExitAsync. A cancelled creation
        /// releases the lock unless disposal has begun.
        /// </summary>
        private async Task<OperationResult<HudFeatureControllerBase>> StartFeatureControllerAsync<TController, TParameters>(
            ControllerBase sourceController, TParameters parameters)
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
                var featureResult = await _createControllerCommand.CreateControllerAsync<TController, TParameters>(
                    parameters,
                    viewContext: ViewContext,
                    canvas: _hudCanvas);

                if (featureResult.IsCancelled)
                {
                    if (!DisposeToken.IsCancellationRequested)
                    {
                        _semaphore.Release();
                    }
                    return new OperationResult<HudFeatureControllerBase>();
                }

                _featureController = featureResult.Result;
            }

            RemoveAndAdd(sourceController, _featureController);
            DispatchDivingEvent(FeatureEnterEvent.Default);
            WaitForResult<FeatureResult>(_featureController, OnFeatureExitAsync);

            return new OperationResult<HudFeatureControllerBase>(_featureController);
        }

        /// <summary>
        /// Brings the map back in place of the feature, which dispatches FeatureExitEvent and
        /// releases the semaphore taken in StartFeatureControllerAsync.
        /// </summary>
        private async Task OnFeatureExitAsync(ControllerBase sender, FeatureResult result)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await ShowMapAsync(sender, new FaceliftMapPanelController.Parameters(result), FeatureExitEvent.Default);
            }
        }
    }
}
