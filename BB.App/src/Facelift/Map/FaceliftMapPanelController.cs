/*
 * Runs the map panel. It builds four canvases (world, user interface, postcard and popup) and
 * their view contexts, adds the world, user-interface and lobby-flow child controllers, and routes
 * map events to city loading, postcards, friend panels and pluggable feature launchers. Starting
 * subscribes to city unlocks, attaches the canvases, runs the GDPR check and then a start flow
 * that handles the result the map was returned with before it creates the lobby flow controller.
 * Every route into a city passes CanStartGameAsync. An openable city is started through
 * GameStartRequestedEvent, and any other city goes through a postcard or tournament view whose
 * result feeds back into StartGameAsync.
 */
using System;
using ApiCommunication.Exceptions;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.App.Map;
using BB.App.Facelift.UserInterface;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Widgets;
using BB.App.Features;
using BB.App.FeaturedSystemObserver;
using BB.App.Games;
using BB.App.Map.Events;
using BB.App.Map.Lobby;
using BB.App.Map.Models;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.Assets;
using BB.Bingo;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features;
using BB.Features.Bsn.Nfc;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.City.Models;
using BB.Features.Utils.ControllerInitializer;
using BB.Features.CityConnectionLost;
using BB.Features.CityDisconnect;
using BB.Features.CityPreview;
using BB.Features.CityTickets.Events;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.City;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.User;
using BB.Features.DailyTournaments;
using BB.Features.DailyTournaments.Events;
using BB.Features.Infra;
using BB.Features.Bsn;
using BB.Features.Events;
using BB.Features.Facelift;
using BB.Features.Facelift.Model;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Ftue.PowerupStore;
using BB.Features.Gdpr;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends;
using BB.Features.Postcard;
using BB.Features.Postcard.Events;
using BB.Features.Restart;
using BB.Features.Slots;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Views.Generic;
using System.Threading.Tasks;
using XLog;
using System.Linq;
using BB.Features.Events.SidePanelEvents;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.UI.ShowingBehavior;

namespace BB.App.Facelift.Map
{
    /// <summary>
    /// Relies on OnInitialize having created the canvases, view contexts and layout before OnStart
    /// attaches them and OnDispose disposes them.
    /// </summary>
    public class FaceliftMapPanelController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("FaceliftMapPanelController");

        /// <summary>
        /// Options the panel was opened with. The parameterless constructor leaves
        /// ReturnToMapResult null, and the start flow treats that as an app start: session updates
        /// start with the AppStart source and IsBackToLobby is false.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Matched by type in ProcessMapPanelParametersAsync. A GameResultBase runs the
            /// game-result flow, a FeatureResult runs the feature flow, and anything else,
            /// including null, takes the app-start path.
            /// </summary>
            public readonly ReturnToMapResultBase ReturnToMapResult;
            /// <summary>
            /// Copied unchanged into the lobby flow controller's parameters, like
            /// ShouldAutoLoadCity.
            /// </summary>
            public readonly bool ShouldRedirectToRoom;
            public readonly bool ShouldAutoLoadCity;
            public Parameters(){}
            public Parameters(ReturnToMapResultBase result)
            {
                ReturnToMapResult = result;
            }
            public Parameters(ReturnToMapResultBase result, bool shouldRedirectToRoom) : this(result)
            {
                ShouldRedirectToRoom = shouldRedirectToRoom;
            }
            // The HUD names the roles: a redirect shows the target city's postcard, and auto-load
            // opens its room when the postcard shows.
            public Parameters(ReturnToMapResultBase result, bool shouldShowPostcardWhenInitialized, bool shouldOpenRoomOnPostcardShowing) : this(result, shouldShowPostcardWhenInitialized)
            {
                ShouldAutoLoadCity = shouldOpenRoomOnPostcardShowing;
            }
        }
        
        /// <summary>
        /// Read only by the start flow, after construction.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly Game _game;
        private readonly IControllerFactory _controllerFactory;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ICityDataRepository _cityDataRepository;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IFeaturedSystemWorkflowManager _featuredSystemWorkflowManager;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IAlertSpotManager _alertSpotManager;
        /// <summary>
        /// Builds a facade for a city id. The friend-not-in-city flows use it to check whether a
        /// candidate city is available and not locked.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFriendsApi _friendsApi;
        private readonly IShowCityConnectionLostPopupCommand _showConnectionLostPopupCommand;
        private readonly INetworkExecutionStrategyBuilder _strategyBuilder;
        private readonly IOpenTournamentCommand _openTournamentCommand;
        private readonly ITournamentService _tournamentService;
        private readonly IUnockCityEventProducer _unlockCityEventProducer;
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;
        private readonly IErrorHandler _errorHandler;
        private readonly ICheckGdprCommand _checkGdprCommand;
        private readonly ICityDisconnectCommand _cityDisconnectCommand;
        private readonly IHandlePendingSlotsRewardsCommand _handlePendingSlotsRewardsCommand;
        private readonly IHandleCityAccessibleCommand _handleCityAccessibleCommand;
        private readonly AmbientContext _ambientContext;
        /// <summary>
        /// Tried in array order by HandleEvent after the built-in event cases; the first launcher
        /// whose CheckConditions returns true handles the event.
        /// </summary>
        private readonly IMapPanelFeatureLauncher[] _featureLaunchers;
        private readonly ICityPreviewFacade _cityPreviewFacade;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        /// <summary>
        /// Each one runs once, at the end of OnInitialize, with this controller as its argument.
        /// </summary>
        private readonly IMapPanelControllerInitializer[] _controllerInitializers;
        private readonly IOpenFriendsCenterCommand _openFriendsCenterCommand;
        private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
        private readonly IFaceliftSettings _faceliftSettings;
        private readonly INotificationService _notificationService;
        private readonly IUserInterfaceLayoutManager _userInterfaceLayoutManager;
        private readonly INewFriendsCenterViewsFactory _newFriendsCenterViewsFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        /// <summary>
        /// Non-null only from the moment a postcard controller is built until it is closed or
        /// finishes; ClosePostcardAsync and StartGameFromPostcardAsync both reset it to null.
        /// </summary>
        private PostcardController _postcardController;
        /// <summary>
        /// Holds either the legacy or the facelift user-interface controller, depending on the
        /// lobby setting. HandleEvent forwards FtuePowerupWidgetEvent to it as a diving event and
        /// UpdateMenuButtonIndicationEvent as a bubbling event.
        /// </summary>
        private ControllerBase _userInterfaceController;
        /// <summary>
        /// The world canvas has no view context of its own; the world controller is parented
        /// straight to this node.
        /// </summary>
        private ContainerNode _worldCanvas;
        private ContainerNode _popupCanvas;
        private ContainerNode _postcardCanvas;
        private ContainerNode _userInterfaceCanvas;

        /// <summary>
        /// The three view contexts are created in OnInitialize alongside their canvases and
        /// disposed in OnDispose.
        /// </summary>
        private IViewContext _userInterfaceViewContext;
        private IViewContext _postcardViewContext;
        private IViewContext _popupViewContext;

        private IFaceliftMapPanelLayout _faceliftMapPanelLayout;
        /// <summary>
        /// Set only by ProcessGameResultAsync, and only when the city disconnect command completes;
        /// otherwise it stays null. It is passed to the lobby flow controller as its Context.
        /// </summary>
        private RoomDisconnectedContext _disconnectedContext;
        /// <summary>
        /// Built in OnInitialize with IgnoreIf&lt;ApiResponseException&gt;. Callers read the
        /// friend's name only from a completed result and otherwise keep the "Unknown" default.
        /// </summary>
        private IExecutionStrategy<GetFriendInfoResponse> _getFriendInfoStrategy;

        /// <summary>
        /// Only stores the dependencies; no canvases, controllers or subscriptions exist until
        /// OnInitialize and OnStart run.
        /// </summary>
        public FaceliftMapPanelController(Parameters parameters, Game game,
            IControllerFactory controllerFactory, ISessionUpdateService sessionUpdateService,
            ICityDataRepository cityDataRepository,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IFeaturedSystemWorkflowManager featuredSystemWorkflowManager, ICitiesRepository citiesRepository,
            IShowPopupCommand showPopupCommand, ICreateControllerCommand createControllerCommand,
            ViewContextFactory viewContextFactory, IAlertSpotManager alertSpotManager, IOverlayFactory overlayFactory,
            IFriendsApi friendsApi, IShowCityConnectionLostPopupCommand showConnectionLostPopupCommand,
            INetworkExecutionStrategyBuilder strategyBuilder, IOpenTournamentCommand openTournamentCommand,
            ITournamentService tournamentService, IUnockCityEventProducer unlockCityEventProducer,
            ICityAvailabilityProvider cityAvailabilityProvider, IErrorHandler errorHandler,
            Func<int, ICityFacade> cityFacadeFactory, ICheckGdprCommand checkGdprCommand,
            ICityDisconnectCommand cityDisconnectCommand, IHandlePendingSlotsRewardsCommand handlePendingSlotsRewardsCommand,
            IHandleCityAccessibleCommand handleCityAccessibleCommand, AmbientContext ambientContext,
            IMapPanelFeatureLauncher[] featureLaunchers, ICityPreviewFacade cityPreviewFacade,
            IFeatureSystemObserver featureSystemObserver, IMapPanelControllerInitializer[] controllerInitializers,
            IOpenFriendsCenterCommand openFriendsCenterCommand, IOpenFriendsPanelCommand openFriendsPanelCommand,
            IFaceliftSettings faceliftSettings, INotificationService notificationService,
            IUserInterfaceLayoutManager userInterfaceLayoutManager,
            INewFriendsCenterViewsFactory newFriendsCenterViewsFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _parameters = parameters;
            _game = game;
            _controllerFactory = controllerFactory;
            _sessionUpdateService = sessionUpdateService;
            _cityDataRepository = cityDataRepository;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredSystemWorkflowManager = featuredSystemWorkflowManager;
            _citiesRepository = citiesRepository;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _viewContextFactory = viewContextFactory;
            _overlayFactory = overlayFactory;
            _friendsApi = friendsApi;
            _showConnectionLostPopupCommand = showConnectionLostPopupCommand;
            _strategyBuilder = strategyBuilder;
            _openTournamentCommand = openTournamentCommand;
            _tournamentService = tournamentService;
            _unlockCityEventProducer = unlockCityEventProducer;
            _cityAvailabilityProvider = cityAvailabilityProvider;
            _cityFacadeFactory = cityFacadeFactory;
            _checkGdprCommand = checkGdprCommand;
            _cityDisconnectCommand = cityDisconnectCommand;
            _handlePendingSlotsRewardsCommand = handlePendingSlotsRewardsCommand;
            _handleCityAccessibleCommand = handleCityAccessibleCommand;
            _alertSpotManager = alertSpotManager;
            _errorHandler = errorHandler;
            _ambientContext = ambientContext;
            _featureLaunchers = featureLaunchers;
            _cityPreviewFacade = cityPreviewFacade;
            _featureSystemObserver = featureSystemObserver;
            _controllerInitializers = controllerInitializers;
            _openFriendsCenterCommand = openFriendsCenterCommand;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _faceliftSettings = faceliftSettings;
            _notificationService = notificationService;
            _userInterfaceLayoutManager = userInterfaceLayoutManager;
            _newFriendsCenterViewsFactory = newFriendsCenterViewsFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <summary>
        /// Builds everything the panel owns, then runs the initializers last so they receive a
        /// controller whose canvases and child controllers already exist.
        /// </summary>
        protected override void OnInitialize()
        {
            // The layout is shared with the user-interface controller, the friends center and the
            // lobby flow, and is disposed in OnDispose.
            _faceliftMapPanelLayout = new FaceliftMapPanelLayout(_game, _viewContextFactory);

            _worldCanvas = new ContainerNode(_game) { Id = "world" };
            _userInterfaceCanvas = new ContainerNode(_game) { Id = "user_inteface" };
            _userInterfaceViewContext = _viewContextFactory(_userInterfaceCanvas, "User Interface");
            _popupCanvas = new ContainerNode(_game) { Id = "popup_canvas" };
            _popupViewContext = _viewContextFactory(_popupCanvas, "Map Popup");
            _postcardCanvas = new ContainerNode(_game) { Id = "postcard_canvas" };
            _postcardViewContext = _viewContextFactory(_postcardCanvas, "Postcard");

            // The world controller is created before the user-interface controller.
            CreateAndAddWorldController();
            CreateAndAddUserInterfaceController();

            _getFriendInfoStrategy = _strategyBuilder.IgnoreIf<ApiResponseException>().Build<GetFriendInfoResponse>();

            // With an empty initializer array nothing runs here.
            foreach (var initializer in _controllerInitializers)
            {
                initializer.Initialize(this);
            }
        }

        /// <summary>
        /// Runs after OnInitialize. It attaches the prepared canvases and launches the start flow
        /// without awaiting it.
        /// </summary>
        protected override void OnStart()
        {
            // Paired with the unsubscribe in OnStop, so a stopped panel no longer loads cities
            // when they unlock.
            _unlockCityEventProducer.CityUnlocked += OnCityUnlocked;

            // Draw orders -1, 0, 3 and 8 rank the canvases world, user interface, postcard, popup
            // from lowest to highest.
            Canvas.AddChildWithDrawOrder(_worldCanvas, -1);
            Canvas.AddChildWithDrawOrder(_userInterfaceCanvas, 0);
            Canvas.AddChildWithDrawOrder(_postcardCanvas, 3);
            Canvas.AddChildWithDrawOrder(_popupCanvas, 8);

            // The GDPR check is issued before RunMapStartFlow is called.
            _checkGdprCommand.Execute(ViewContext, StopToken);

            // RunMapStartFlow is async void, so OnStart returns before the start flow finishes.
            RunMapStartFlow();
        }

        /// <summary>
        /// Detaches the canvases but keeps them; OnDispose disposes them afterwards.
        /// </summary>
        protected override void OnStop()
        {
            _sessionUpdateService.Stop();
            _unlockCityEventProducer.CityUnlocked -= OnCityUnlocked;

            Canvas.RemoveChild(_worldCanvas);
            Canvas.RemoveChild(_postcardCanvas);
            Canvas.RemoveChild(_userInterfaceCanvas);
            Canvas.RemoveChild(_popupCanvas);
        }

        /// <summary>
        /// Disposes what OnInitialize created directly: the four canvases, three view contexts and
        /// the layout.
        /// </summary>
        protected override void OnDispose()
        {
            _worldCanvas.Dispose();
            _postcardCanvas.Dispose();
            _popupCanvas.Dispose();
            _userInterfaceCanvas.Dispose();
            _userInterfaceViewContext.Dispose();
            _postcardViewContext.Dispose();
            _popupViewContext.Dispose();
            _faceliftMapPanelLayout.Dispose();
        }

        /// <summary>
        /// Returns true when the event is handled here. Specific event types are checked first,
        /// then the feature launchers, and only then the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case CityClickedEvent clickedEvent:
                    HandleCityClickedEvent(clickedEvent);
                    return true;
                case CityTicketEvent cityTicketEvent:
                    // The postcard flow is started without awaiting it, so the scroll to the city
                    // is dispatched straight away rather than after the postcard closes.
                    StartGameFromPostcard(cityTicketEvent.CityId, Vector2D.Zero);
                    ScrollToCity(cityTicketEvent.CityId);
                    return true;
                case ShowCityPostcardEvent showPostcardEvent:
                    // When a callback event is present, HandleAsyncEvent ties its completion to
                    // the awaited postcard flow, which receives the AutoLoad flag. Without one,
                    // the flow runs fire-and-forget with autoLoad false.
                    if (showPostcardEvent.CallbackEvent != null)
                        HandleAsyncEvent(showPostcardEvent.CallbackEvent,
                            ev => StartGameFromPostcardAsync(showPostcardEvent.CityId, Vector2D.Zero, showPostcardEvent.AutoLoad));
                    else
                        StartGameFromPostcard(showPostcardEvent.CityId, Vector2D.Zero);
                    return true;
                case ShowCityPostcardAsyncEvent showPostcardAsyncEvent:
                    HandleAsyncEvent(showPostcardAsyncEvent, ev => StartGameFromPostcardAsync(ev.CityId, Vector2D.Zero));
                    return true;
                case OpenTournamentEvent openTournamentEvent:
                    // Only the city id is taken from the tournament connection settings; the
                    // postcard path rebuilds lobby settings from it.
                    StartGameFromPostcard(openTournamentEvent.ConnectionSettings.CityId, Vector2D.Zero);
                    return true;
                case JoinToFriendCityEvent joinFriendCityEvent:
                    // Joining a friend uses the FriendJoin entrance and carries the friend's user
                    // id and source uuid, so it differs from the lobby-entrance settings used
                    // elsewhere.
                    var settings = new CityConnectionSettings(joinFriendCityEvent.CityId,
                        RoomEntrancePoints.FriendJoin.ToSettingsString(), joinFriendCityEvent.UserId,
                        joinFriendCityEvent.SourceUuid);
                    LoadCity(settings);
                    return true;
                case LoadCityAsyncEvent loadCityAsyncEvent:
                    // The settings always use the lobby entrance and are built before the async
                    // handler runs.
                    var connectionSettings = new CityConnectionSettings(loadCityAsyncEvent.CityId, RoomEntrancePoints.Lobby.ToSettingsString());
                    HandleAsyncEvent(loadCityAsyncEvent, a => LoadCityAsync(connectionSettings));
                    return true;
                case LoadCityImmediateEvent loadCityEvent:
                    // The load is not awaited; AvoidUnobserved is applied to the returned task.
                    LoadCityAsync(loadCityEvent.Settings).AvoidUnobserved();
                    return true;
                // Balance locking and unlocking map directly onto stopping and restarting session
                // updates.
                case LockBalanceUpdateEvent _:
                    _sessionUpdateService.Stop();
                    return true;
                case UnlockBalanceUpdateEvent _:
                    // A restart is skipped if the controller has already died.
                    if (IsControllerAlive)
                        _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.OnBalanceUnlocked);
                    return true;
                case OpenFriendsCenterAsyncEvent friendsCenterAsyncEvent:
                    OpenNewFriendsCenter(friendsCenterAsyncEvent);
                    return true;
                case FtuePowerupWidgetEvent _:
                    _userInterfaceController.DispatchDivingEvent(e);
                    return true;
                case OpenFriendsPanelEvent friendsPanelEvent:
                    OpenFriendsPanel(friendsPanelEvent.StartedTab);
                    return true;
                case UpdateMenuButtonIndicationEvent _:
                    _userInterfaceController.DispatchBubblingEvent(e);
                    return true;
            }

            // One options value is passed by ref to every launcher, so changes one launcher makes
            // are still present when the next launcher is checked.
            var launchOptions = new MapPanelFeatureLaunchOptions();
            foreach (var featureLauncher in _featureLaunchers)
            {
                if (featureLauncher.CheckConditions(e, ref launchOptions))
                {
                    LaunchFeature(e, featureLauncher, launchOptions);
                    return true;
                }

                // Checked after each launcher that declines. It completes the event if it is async
                // and reports the event as handled without launching anything.
                if (launchOptions.ForceEventHandled)
                {
                    (e as IAsyncEvent)?.Complete();
                    return true;
                }
            }

            // Reached only when neither a built-in case nor any launcher claimed the event.
            return base.HandleEvent(e);
        }

        /// <summary>
        /// Loads the unlocked city through the lobby entrance; LoadCityAsync decides between the
        /// tournament postcard path and a direct start.
        /// </summary>
        private async void OnCityUnlocked(int id)
        {
            await LoadCityAsync(new CityConnectionSettings(id, RoomEntrancePoints.Lobby.ToSettingsString()));
        }

        /// <summary>
        /// ProfileIncentive notifications stay disabled until the flow finishes. The flow processes
        /// the return parameters first and then creates the lobby flow controller. The parameters
        /// object is built inside the lambda when that step runs, so it picks up the
        /// _disconnectedContext set during game-result processing. IsBackToLobby is true whenever
        /// any return result is present.
        /// </summary>
        private async void RunMapStartFlow()
        {
            using (_notificationService.Disable(NotificationType.ProfileIncentive))
            {
                await new Flow(StopToken, "MapPanelStartFlow")
                    .WithTask(ProcessMapPanelParametersAsync)
                    .WithVoid(() => CreateLobbyFlowController(new FaceliftMapLobbyFlowController.Parameters
                    {
                        Context = _disconnectedContext, 
                        ReturnToMapResult = _parameters.ReturnToMapResult,
                        ShouldRedirectToRoom = _parameters.ShouldRedirectToRoom,
                        ShouldAutoLoadCity = _parameters.ShouldAutoLoadCity,
                        IsBackToLobby = _parameters.ReturnToMapResult != null,
                        Layout = _faceliftMapPanelLayout
                    }))
                    .Run();
            }
        }
        
        /// <summary>
        /// The lobby flow controller is a child of this panel and uses the popup view context.
        /// </summary>
        private void CreateLobbyFlowController(FaceliftMapLobbyFlowController.Parameters parameters)
        {
            _createControllerCommand.CreateAndAddController<FaceliftMapLobbyFlowController, FaceliftMapLobbyFlowController.Parameters>(
                this,
                parameters,
                null,
                _popupViewContext
            );
        }

        /// <summary>
        /// Does nothing when no postcard is open. Otherwise it asks the postcard to close, waits
        /// for its PostcardControllerResult and only then clears the field, so a new postcard never
        /// overlaps the old one.
        /// </summary>
        private async Task ClosePostcardAsync()
        {
            if (_postcardController != null)
            {
                _postcardController.Close();
                await this.WaitForResultAsync<PostcardControllerResult>(_postcardController);
                _postcardController = null;
            }
        }

        private void CreateAndAddWorldController()
        {
            _createControllerCommand.CreateAndAddController<World.WorldController>(this, null, null, _worldCanvas);
        }

        /// <summary>
        /// Only the NoBalanceV2 lobby setting gets the facelift user interface plus the
        /// round-result controller; every other setting gets the legacy user interface.
        /// </summary>
        private void CreateAndAddUserInterfaceController()
        {
            if (_faceliftSettings.Lobby == FaceliftType.NoBalanceV2)
            {
                CreateFaceliftUserInterfaceController();
                CreateRoundResultController();
            }
            else
                CreateLegacyUserInterfaceController();
        }

        /// <summary>
        /// The legacy controller receives the layout as its parameters, uses the popup view context
        /// and is parented to the user-interface canvas.
        /// </summary>
        private void CreateLegacyUserInterfaceController()
        {
            _userInterfaceController = _createControllerCommand.CreateAndAddController<FaceliftMapPanelUserInterfaceController, IFaceliftMapPanelLayout>(
                this,
                _faceliftMapPanelLayout,
                null,
                _popupViewContext,
                _userInterfaceCanvas
            );
        }

        /// <summary>
        /// The layout manager's view contexts are assigned before the controller is created, so
        /// they are already in place when it runs.
        /// </summary>
        private void CreateFaceliftUserInterfaceController()
        {
            _userInterfaceLayoutManager.ViewContext = _userInterfaceViewContext;
            _userInterfaceLayoutManager.PopupViewContext = _popupViewContext;
            var configuration = new UserInterfaceConfiguration(new UserInterfaceWidgetsConfiguration(true));

            _userInterfaceController = _createControllerCommand.CreateAndAddController<UserInterface.UserInterfaceController, UserInterfaceConfiguration>(
                this,
                configuration,
                null,
                _userInterfaceViewContext
            );
        }

        /// <summary>
        /// Exists only in the NoBalanceV2 setup and is parented to the popup canvas.
        /// </summary>
        private void CreateRoundResultController()
        {
            _createControllerCommand.CreateAndAddController<ProcessRoundResultController>(
                this,
                viewContext: _popupViewContext,
                parentNode: _popupCanvas
            );
        }

        /// <summary>
        /// Calls SuppressDispose on the disposer that ProcessGameResultAsync's using block will
        /// dispose, then loads the city. The game-result flow uses this whenever it moves on to
        /// another city.
        /// </summary>
        private Task SuppressDisposeAndLoadCityAsync(EventStreamCityFieldsDisposer eventStreamCityFieldsDisposer, CityConnectionSettings settings)
        {
            eventStreamCityFieldsDisposer.SuppressDispose();
            return LoadCityAsync(settings);
        }

        /// <summary>
        /// The child view context lives until the command finishes. The gift-center button is
        /// passed as a pending task rather than awaited here.
        /// </summary>
        private async void OpenNewFriendsCenter(OpenFriendsCenterAsyncEvent openFriendsCenterAsyncEvent)
        {
            using (var childContext = ViewContext.CreateChild())
            {
                await _openFriendsCenterCommand.ExecuteAsync(this, openFriendsCenterAsyncEvent.OpenRequestsPanelAtStart,
                    childContext, _faceliftMapPanelLayout.GetGiftCenterButtonAsync());
            }
        }

        /// <summary>
        /// Opens the friends panel on the requested tab, using the NoFriendsPermission triggering
        /// parameters and a child view context disposed once the command completes.
        /// </summary>
        private async void OpenFriendsPanel(InvitePopupTab startedTab)
        {
            using (var childContext = ViewContext.CreateChild())
            {
                await _openFriendsPanelCommand.OpenFriendsPanelAsync(this, PredefinedTriggeringParams.NoFriendsPermission, startedTab,
                    "FriendsPanel",
                    childContext);
            }
        }

        /// <summary>
        /// When ForceClosePostcard is set, any open postcard is closed first, and the launch is
        /// dropped if the controller died while waiting for it.
        /// </summary>
        private async void LaunchFeature(IEvent e, IMapPanelFeatureLauncher launcher,
            MapPanelFeatureLaunchOptions options)
        {
            if (options.ForceClosePostcard)
            {
                await ClosePostcardAsync();
                if (!IsControllerAlive) return;
            }

            var context = new MapPanelFeatureLaunchContext
            {
                Parent = this,
                ViewContext = _popupViewContext
            };

            // For async events the launcher receives the event cast to AsyncEvent, and
            // HandleAsyncEvent ties its completion to the launch; otherwise the launch is simply
            // awaited.
            if (options.HandleAsyncEvent)
                HandleAsyncEvent(e as AsyncEvent, a => launcher.LaunchAsync(a, context));
            else
                await launcher.LaunchAsync(e, context);
        }

        /// <summary>
        /// Selects the start-flow work by the runtime type of the return result.
        /// </summary>
        private Task ProcessMapPanelParametersAsync()
        {
            switch (_parameters.ReturnToMapResult)
            {
                case GameResultBase gameResultBase:
                    return ProcessGameResultAsync(gameResultBase);
                case FeatureResult featureResult:
                    return ProcessFeatureResultAsync(featureResult);
                default:
                    // App start and unrecognized results only start session updates, passing true
                    // as the extra flag the other starts do not set this way.
                    _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.AppStart, true);
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Session updates restart as after a balance unlock. A CommandResult then runs its command
        /// with this panel as parent, while any other feature result completes at once.
        /// </summary>
        private Task ProcessFeatureResultAsync(FeatureResult featureResult)
        {
            _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.OnBalanceUnlocked);
            return featureResult is CommandResult commandResult ? commandResult.Command.ExecuteAsync(this) : Task.CompletedTask;
        }

        /// <summary>
        /// The disposer's using block spans the whole flow; SuppressDisposeAndLoadCityAsync is
        /// called on it before any city load. Order: bingo disconnect or refund, pending slots
        /// rewards, session-update start, tournament refresh, then per-type popups, and last the
        /// forced features unless an earlier branch returned.
        /// </summary>
        private async Task ProcessGameResultAsync(GameResultBase gameResult)
        {
            using (var eventStreamCityFieldsDisposer = new EventStreamCityFieldsDisposer(_ambientContext))
            {
                var isExtendedRefundFlowApplied = false;

                // if game result is GameDisconnectedResult,
                // then we don't need to show ticket or refund popup
                var disconnectedResult = gameResult as GameDisconnectedResult;
                // Requires bingo game info with round state. The disconnect command runs when the
                // user waited for a round and the result is not a disconnect, or whenever a refund
                // is needed. Example: a wait round, a GameDisconnectedResult and no refund means
                // the command is skipped.
                if (gameResult.GameInfo is BingoGameInfo bingoGameInfo && bingoGameInfo.BingoRoundStateInfo != null)
                {
                    if ((bingoGameInfo.BingoRoundStateInfo.IsUserWaitRound && disconnectedResult == null) ||
                        bingoGameInfo.BingoRoundStateInfo.NeedRefundUser)
                    {
                        var disconnectParameters = bingoGameInfo.ToDisconnectParameters();
                        // Remembered so that the connection-lost popup is not shown later for an
                        // extended refund flow.
                        isExtendedRefundFlowApplied = disconnectParameters.IsExtendedRefundFlow;

                        var result = await _cityDisconnectCommand.ExecuteAsync(this, disconnectParameters);

                        // Only a completed command result produces a lobby context; otherwise
                        // _disconnectedContext stays as it was.
                        if (result.IsCompleted)
                            _disconnectedContext = LobbyGameResultModelConverter.ToLobbyFlowContext(result.Result);
                    }
                }

                if (gameResult.GameInfo is SlotsGameInfo slotsGameInfo && slotsGameInfo.NeedHandleRewards)
                {
                    await HandlePendingSlotsRewardsAsync(slotsGameInfo.CityId);
                }

                // The awaited commands above can outlive the controller, so nothing further runs
                // once it has died.
                if (!IsControllerAlive)
                    return;

                // True only for a disconnect with the BingoRoomMessageFromNextRound reason; any
                // other result passes false.
                var needExitFromTemporaryRoom = disconnectedResult?.Reason == DisconnectReason.BingoRoomMessageFromNextRound;
                _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.OnBalanceUnlocked,
                    false, 
                    needExitFromTemporaryRoom);

                // Get can return null here, so the tournament refresh runs only for a known
                // tournament city.
                var cityModel = _citiesRepository.Get(gameResult.GameInfo.CityId);
                if (cityModel != null && cityModel.Tournament)
                {
                    _tournamentService.RunOnce();
                }

                //No additional popups needed for this types of result
                if (gameResult is GameCompleteWithEventResult)
                    return;

                // Disconnects show the connection-lost popup unless the extended refund flow
                // already ran, and then continue to the later checks.
                if (gameResult is GameDisconnectedResult disconnectFromGameResult && !isExtendedRefundFlowApplied)
                {
                    await _showConnectionLostPopupCommand.ExecuteAsync(this, disconnectFromGameResult.Reason);
                }

                // A reconnect result asks the user where to go. A non-null choice loads that city,
                // and the flow returns either way, skipping the forced features.
                if (gameResult is GameReconnectResult gameReconnectResult)
                {
                    var settings = await ShowFriendNotInCityPopupAsync(gameReconnectResult.ActualCityId, 
                        gameReconnectResult.NewCityId, gameReconnectResult.OldCityId, gameReconnectResult.FriendId);

                    if (settings != null)
                        await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, settings);

                    return;
                }

                // Every failed result returns here without the forced features. Only the code
                // compared below shows a popup, and the lobby is loaded only if the popup's action
                // is OpenLobby.
                if (gameResult is GameFailedResult gameFailureResult)
                {
                    // Room is not exist
                    if (gameFailureResult.Code == 109)
                    {
                        var behaviorAction = await _showConnectionLostPopupCommand.ExecuteAsync(this, DisconnectReason.RoomNotFound);
                        if (behaviorAction == BehaviorAfterConnectionLostAction.OpenLobby)
                        {
                            var settings = new CityConnectionSettings(gameFailureResult.GameInfo.CityId, RoomEntrancePoints.Lobby.ToSettingsString());
                            await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, settings);
                        }
                    }

                    return;
                }

                // Checked again because the connection-lost popup above is awaited.
                if (!IsControllerAlive)
                    return;

                // Reached only by results that none of the branches above returned on.
                await _featuredSystemWorkflowManager.TriggerForcedFeaturesAsync(this);
            }
        }

        private Task HandlePendingSlotsRewardsAsync(int cityId)
        {
            return _handlePendingSlotsRewardsCommand.ExecuteAsync(this, cityId);
        }

        /// <summary>
        /// A city click first tries the city's featured trigger; the postcard opens only when that
        /// returns false.
        /// </summary>
        private async void HandleCityClickedEvent(CityClickedEvent clickedEvent)
        {
            if (!await TriggerCityFeatureAsync(clickedEvent.Id))
                StartGameFromPostcard(clickedEvent.Id, clickedEvent.Position);
        }

        /// <summary>
        /// Returns false when the city has no data or no city feature; otherwise returns the
        /// triggering system's result for the carousel feature id.
        /// </summary>
        private Task<bool> TriggerCityFeatureAsync(int cityId)
        {
            if (!_cityDataRepository.TryGet(cityId, out var cityData) || !cityData.HasCityFeature)
            {
                return Task.FromResult(false);
            }

            return _featuredTriggeringSystem.TriggerAsync(cityData.CarouselState.FeatureId, this);
        }

        private void ScrollToCity(int cityId)
        {
            // The scroll event carries the city type, so the repository lookup must succeed.
            var cityType = _citiesRepository.Get(cityId).Type;
            DispatchDivingEvent(new ScrollToCityEvent(cityId, cityType));
        }

        /// <summary>
        /// Unknown cities are logged and ignored. Tournament cities always go through the postcard
        /// path, and StartGameAsync may still fall back to a postcard for other cities.
        /// </summary>
        private async Task LoadCityAsync(CityConnectionSettings cityConnectionSettings)
        {
            var city = _citiesRepository.Get(cityConnectionSettings.CityId);
            if (city == null)
            {
                Log.Error($"City '{cityConnectionSettings.CityId}' not found");
                return;
            }

            if (city.Tournament)
                await StartGameFromPostcardAsync(cityConnectionSettings, Vector2D.Zero);
            else 
                await StartGameAsync(cityConnectionSettings);
        }

        /// <summary>
        /// Fire-and-forget wrapper so synchronous event handlers can start a load.
        /// </summary>
        private async void LoadCity(CityConnectionSettings cityConnectionSettings)
        {
            await LoadCityAsync(cityConnectionSettings);
        }

        /// <summary>
        /// Fire-and-forget wrapper around the async postcard flow for synchronous callers.
        /// </summary>
        private async void StartGameFromPostcard(int cityId, Vector2D position, bool autoLoad = false)
        {
            await StartGameFromPostcardAsync(cityId, position, autoLoad);
        }

        /// <summary>
        /// The postcard flow by city id always uses the lobby entrance.
        /// </summary>
        private Task StartGameFromPostcardAsync(int cityId, Vector2D position, bool autoLoad = false)
        {
            var settings = new CityConnectionSettings(cityId, RoomEntrancePoints.Lobby.ToSettingsString());
            return StartGameFromPostcardAsync(settings, position, autoLoad);
        }

        /// <summary>
        /// Starts the game directly when the city can be opened and otherwise shows the postcard.
        /// Example: IsLocked false and AreAssetsLoaded false give a postcard with autoLoad true,
        /// while IsLocked true gives autoLoad false.
        /// </summary>
        private async Task StartGameAsync(CityConnectionSettings settings)
        {
            if (!await CanStartGameAsync(settings.CityId))
                return;
            
            var availability = _cityAvailabilityProvider.GetCityAvailability(settings.CityId);
            var cityModel = _citiesRepository.Get(settings.CityId);
            if (availability.CanBeOpened)
            {
                // Observer handling is cleared before the game start is requested.
                _featureSystemObserver.ClearHandling();
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    // Session updates stay locked and the spinner stays visible until the
                    // GameStartRequestedEvent dispatch completes; both are released in reverse
                    // order afterwards.
                    using (await _sessionUpdateService.LockAsync())
                    {
                        await this.DispatchAsyncEventAsync(new GameStartRequestedEvent(settings, cityModel.Type));
                    }
                }
            }
            else
            {
                var autoLoad = availability.IsLocked == false && availability.AreAssetsLoaded == false;
                await StartGameFromPostcardAsync(settings, Vector2D.Zero, autoLoad);
            }
        }

        /// <summary>
        /// A postcard result that is completed and not canceled re-enters StartGameAsync, which
        /// checks the city again and can open another postcard if the city still cannot be opened.
        /// </summary>
        private async Task StartGameFromPostcardAsync(CityConnectionSettings settings, Vector2D position,
            bool autoLoad = false)
        {
            if (!await CanStartGameAsync(settings.CityId))
                return;

            // Alert spots are disabled for the whole postcard process and re-enabled at its end,
            // whatever the postcard result. A rejection by CanStartGameAsync returns before they
            // are touched.
            DispatchDivingEvent(PostcardOpeningEvent.Default);
            _alertSpotManager.DisableAlertSpot();

            OperationResult<PostcardControllerResult> postcardResult;

            // Tournament handling
            var city = _citiesRepository.Get(settings.CityId);
            if (city.Tournament)
            {
                // Tournament cities use the tournament command, which produces the same kind of
                // postcard result but does not use _postcardController.
                postcardResult = await _openTournamentCommand.ExecuteAsync(this, _popupViewContext, settings, autoLoad);
            }
            else
            {
                // Any earlier postcard is fully closed before the new one is built.
                await ClosePostcardAsync();

                var parameters =
                    new PostcardController.Parameters(settings, position, autoLoad, _popupViewContext);
                // The postcard controller draws in the postcard view context and receives the
                // popup view context through its parameters.
                _postcardController = await _controllerFactory.CreateEx<PostcardController, PostcardController.Parameters>(parameters)
                    .WithContext(_postcardViewContext)
                    .BuildAsync();

                // The using block disposes the postcard controller after
                // AddAndRemoveControllerAsync finishes. PostcardCloseEvent is sent afterwards, and
                // the field is then cleared.
                using (_postcardController)
                {
                    DispatchDivingEvent(new PostcardOpenEvent());
                    postcardResult = await _createControllerCommand.AddAndRemoveControllerAsync(this, _postcardController, StopToken);
                }
                DispatchDivingEvent(new PostcardCloseEvent());
                _postcardController = null;
            }

            // The game starts only if the controller is still alive and the postcard finished with
            // a result that was not canceled.
            if (IsControllerAlive && postcardResult.IsCompleted && !postcardResult.Result.IsCanceled)
            {
                await StartGameAsync(postcardResult.Result.ConnectionSettings);
            };

            _alertSpotManager.EnableAlertSpot();
        }

        /// <summary>
        /// Returns true only when the preview policy allows the city and the repository contains
        /// it. A city blocked by preview is handed to the accessible-city command: a restart need
        /// is reported and bubbles RestartEvent, an active city returns false quietly, and any
        /// other outcome is logged and reported.
        /// </summary>
        private async Task<bool> CanStartGameAsync(int cityId)
        {
            if (_cityPreviewFacade.CanLaunch(cityId) == false)
            {
                var result = await _handleCityAccessibleCommand.ExecuteAsync(cityId, ViewContext, StopToken);
                if (!IsControllerAlive)
                    return false;

                if (result.NeedRestart)
                {
                    ((ISilentErrorHandler)_errorHandler).Handle(new ReportableError(16301,
                        $"No city '{cityId}' in local static data."));
                    
                    DispatchBubblingEvent(RestartEvent.Restart);
                    return false;
                }
                
                if (result.CityIsActive)
                    return false;
                
                var message = $"City '{cityId}' can not be launched by preview policy";
                Log.Warn(message);
                ((ISilentErrorHandler)_errorHandler).Handle(new ReportableError(16300, message));

                return false;
            }

            if (!_citiesRepository.Contains(cityId))
            {
                Log.Error($"City '{cityId}' not found");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The NFC setting picks the flow that offers the friend's actual city; the other flow
        /// offers the new city id.
        /// </summary>
        private Task<CityConnectionSettings> ShowFriendNotInCityPopupAsync(int actualCityId, int newCityId, int oldCityId, string friendId)
        {
            if (_bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled)
            {
                return ProcessNfcFriendNotInCityFlowAsync(actualCityId, oldCityId, friendId);
            }
            else
            {
                return ProcessFriendNotInCityFlowAsync(newCityId, oldCityId, friendId);
            }
        }

        /// <summary>
        /// The friend's city is offered only when its id is positive, it is in the repository, and
        /// its facade shows it available and not locked. Otherwise the popup offers only the old
        /// city.
        /// </summary>
        private async Task<CityConnectionSettings> ProcessNfcFriendNotInCityFlowAsync(int actualCityId, int oldCityId, string friendId)
        {
            CityModel actualCityModel = null;

            if (actualCityId > 0 && _citiesRepository.Contains(actualCityId))
            {
                var facade = _cityFacadeFactory(actualCityId);

                if (facade.City.IsAvailable && !facade.Locked)
                    actualCityModel = facade.City;
            }

            CityModel oldCityModel = _citiesRepository.Get(oldCityId);
            var friendName = "Unknown";

            // The friend's name is fetched under a spinner; a failed or late request leaves
            // "Unknown".
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _getFriendInfoStrategy.ExecuteAsync(() => _friendsApi.GetFriendInfoAsync(friendId), StopToken);
                if (IsControllerAlive && result.IsCompleted)
                {
                    friendName = result.Result.name;
                }
            }

            var popup = _newFriendsCenterViewsFactory.CreateNfcFriendNotInCityPopup();
            popup.SetFriendsName(friendName);

            // Chooses between the allowed and not-allowed popup content by whether a joinable city
            // was found.
            if (actualCityModel != null && actualCityModel.IsAvailable)
            {
                popup.SetCityToJoin(actualCityModel);
                popup.SetRoomIsAllowedToUserPopupContent();
            }
            else
            {
                popup.SetCityToJoin(oldCityModel);
                popup.SetRoomIsNotAllowedToUserPopupContent();
            }

            var popupResult = await _showPopupCommand.ShowPopupAsync(this, popup,
                ShowingBehaviors.DefaultNoTapOutside);
            // The popup is disposed right after it returns; only the returned model is used
            // afterwards.
            popup.Dispose();

            // The returned model is compared with == to the old city first, so if both candidates
            // are the same model the lobby entrance wins. A null result, an incomplete popup or an
            // unmatched model all give null.
            if (popupResult.IsCompleted)
            {
                if (popupResult.Result == null)
                {
                    return null;
                }
                else if (popupResult.Result == oldCityModel)
                {
                    // leave to lobby
                    return new CityConnectionSettings(
                        oldCityId,
                        RoomEntrancePoints.Lobby.ToSettingsString());
                }
                else if (popupResult.Result == actualCityModel)
                {
                    // go to friend
                    return new CityConnectionSettings(
                        actualCityId,
                        RoomEntrancePoints.FriendJoin.ToSettingsString(),
                        friendId);
                }
            }
            return null;
        }

        /// <summary>
        /// Same checks as the NFC flow, but based on the new city id. When that city is joinable
        /// the buttons show old (left) and new (right); otherwise the left button is null and the
        /// right one shows the old city.
        /// </summary>
        private async Task<CityConnectionSettings> ProcessFriendNotInCityFlowAsync(int newCityId, int oldCityId, string friendId)
        {
            CityModel newCityModel = null;

            if (newCityId > 0 && _citiesRepository.Contains(newCityId))
            {
                var facade = _cityFacadeFactory(newCityId);

                if (facade.City.IsAvailable && !facade.Locked)
                    newCityModel = facade.City;
            }

            var oldCityModel = _citiesRepository.Get(oldCityId);

            CityModel leftCity = null;
            CityModel rightCity;
            if (newCityModel != null && newCityModel.IsAvailable)
            {
                rightCity = newCityModel;
                leftCity = oldCityModel;
            }
            else
            {
                rightCity = oldCityModel;
            }

            // Stays "Unknown" unless the friend-info request completes while the controller is
            // alive.
            var friendName = "Unknown";

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _getFriendInfoStrategy.ExecuteAsync(() => _friendsApi.GetFriendInfoAsync(friendId), StopToken);
                if (IsControllerAlive && result.IsCompleted)
                {
                    friendName = result.Result.name;
                }
            }

            var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IFriendNotInCityPopup, CityModel>(this, p =>
                    p
                        .WithFriend(friendName)
                        .WithCurrentCity(oldCityModel)
                        .WithCitiesOnButtons(leftCity, rightCity),
                ShowingBehaviors.DefaultNoTapOutside);

            // A null result or an incomplete popup returns null. The old city gives a lobby
            // entrance, and the new city gives a FriendJoin entrance carrying the friend id.
            if (popupResult.IsCompleted)
            {
                if (popupResult.Result == null)
                {
                    return null;
                }
                else if (popupResult.Result == oldCityModel)
                {
                    // leave to lobby
                    return new CityConnectionSettings(
                        oldCityId,
                        RoomEntrancePoints.Lobby.ToSettingsString());
                }
                else if (popupResult.Result == newCityModel)
                {
                    // go to friend
                    return new CityConnectionSettings(
                        newCityId,
                        RoomEntrancePoints.FriendJoin.ToSettingsString(),
                        friendId);
                }
            }
            return null;
        }
    }
}
