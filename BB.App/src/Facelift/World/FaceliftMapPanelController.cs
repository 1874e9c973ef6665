/*
 * Runs the lobby map screen: it builds layered canvases for the world map, HUD panels, postcard,
 * popups, tutorial overlays and notifications, attaches child controllers to them, and turns
 * map-level events into city loads, postcards, friends panels and feature launches. OnInitialize
 * creates the canvases, the view contexts and the controllers that can be built at once. OnStart
 * attaches the canvases in draw order, subscribes to tutorial and unlock events and starts the
 * asynchronous panel loads, while OnStop and OnDispose undo those steps. Starting a city always
 * passes CanStartGameAsync, then either dispatches GameStartRequestedEvent directly or opens a
 * postcard whose result loops back into StartGameAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.App.Features;
using BB.App.FeaturedSystemObserver;
using BB.App.Games;
using BB.App.Map.Events;
using BB.App.Map.Views;
using BB.App.Panels.Left;
using BB.App.Panels.Side;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.App.Panels.Top;
using BB.App.Teams;
using BB.App.Tutorial.Common;
using BB.App.Map;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.City;
using BB.Features.City.Events;
using BB.Features.City.Models;
using BB.Features.CityConnectionLost;
using BB.Features.CityDisconnect;
using BB.Features.CityPreview;
using BB.Features.CityTickets.Events;
using BB.Features.Communication;
using BB.Features.Communication.City;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.User;
using BB.Features.DailyBonus.Events;
using BB.Features.DailyTournaments;
using BB.Features.DailyTournaments.Events;
using BB.Features.Decoration;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Ftue;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.PowerupStore;
using BB.Features.Gdpr;
using BB.Features.InviteFriends;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.Infra;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Postcard;
using BB.Features.Postcard.Events;
using BB.Features.Resources;
using BB.Features.Resources.Loader;
using BB.Features.Restart;
using BB.Features.Slots;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.Teams.Common;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using Ioc;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Browser.Ng;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using XLog;
using Event = BB.Features.Events.Event;
using TaskExtensions = Core.Utils.TaskExtensions;
using BB.Features.Utils.ControllerInitializer;

namespace BB.App.Facelift.World
{
    public class FaceliftMapPanelController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("FaceliftMapPanelController");


        /// <summary>
        /// Carries the result the player returned to the map with; ReturnToMapResult can be null
        /// when the parameterless constructor was used.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly Game _game;
        private readonly IUiFactory _uiFactory;
        private readonly IControllerFactory _controllerFactory;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ICityDataRepository _cityDataRepository;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IFeaturedSystemWorkflowManager _featuredSystemWorkflowManager;
        private readonly IMapTutorialWorkflowManager _mapTutorialWorkflowManager;
        private readonly ICitiesRepository _citiesRepository;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IAlertSpotManager _alertSpotManager;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFriendsApi _friendsApi;
        private readonly IShowCityConnectionLostPopupCommand _showConnectionLostPopupCommand;
        private readonly INetworkExecutionStrategyBuilder _strategyBuilder;
        private readonly IPaymentFlowResultHandler _paymentFlowResultHandler;
        private readonly IOpenTournamentCommand _openTournamentCommand;
        private readonly ITournamentService _tournamentService;
        private readonly IUnockCityEventProducer _unlockCityEventProducer;
        private readonly ICityAvailabilityProvider _cityAvailabilityProvider;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Builds a city facade for a city id; only ShowFriendNotInCityPopupAsync uses it, to check
        /// whether a friend's new city is available and unlocked.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ICheckGdprCommand _checkGdprCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ICityDisconnectCommand _cityDisconnectCommand;
        private readonly IHandlePendingSlotsRewardsCommand _handlePendingSlotsRewardsCommand;
        private readonly IHandleCityAccessibleCommand _handleCityAccessibleCommand;
        private readonly IRoundProcessingSettings _roundProcessingSettings;
        private readonly IViewDecorator _viewDecorator;
        private readonly AmbientContext _ambientContext;
        /// <summary>
        /// Pluggable launchers tried in array order at the end of HandleEvent; the first whose
        /// conditions match handles the event.
        /// </summary>
        private readonly IMapPanelFeatureLauncher[] _featureLaunchers;
        private readonly ICityPreviewFacade _cityPreviewFacade;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        /// <summary>
        /// Extra initializers that receive this controller at the end of OnInitialize, after every
        /// built-in canvas and controller exists.
        /// </summary>
        private readonly IMapPanelControllerInitializer[] _controllerInitializers;
        private readonly IOpenFriendsCenterCommand _openFriendsCenterCommand;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ITeamsSettings _teamsSettings;

        /// <summary>
        /// Stays null when the social feature is off, while its resources are still loading, or
        /// when creation did not complete, so every use of it must tolerate null.
        /// </summary>
        private MapFriendsPanelController _mapFriendsPanelController;
        /// <summary>
        /// Holds the postcard currently shown on the postcard canvas so a new postcard or a feature
        /// launch can close it first; reset to null once that postcard finishes.
        /// </summary>
        private PostcardController _postcardController;
        private IMapPanelView _mapPanel;
        private ContainerNode _worldCanvas;
        private ContainerNode _leftPanelCanvas;
        private ContainerNode _featuredCanvas;
        private ContainerNode _sidePanelCanvas;
        private IViewContext _featuredViewContext;
        private ContainerNode _popupCanvas;
        private IViewContext _popupViewContext;
        private ContainerNode _postcardCanvas;
        private ContainerNode _topPanelCanvas;
        private ContainerNode _tutorialLowerCanvas;
        private ContainerNode _tutorialUpperCanvas;
        private ContainerNode _lobbyNotificationsCanvas;
        private IViewContext _postcardViewContext;
        /// <summary>
        /// Built in OnInitialize so that an ApiResponseException while fetching friend info is
        /// ignored instead of raised; a failed call then leaves the friend name at its default.
        /// </summary>
        private IExecutionStrategy<GetFriendInfoResponse> _getFriendInfoStrategy;
        /// <summary>
        /// Set and cleared by LockCityClickNavigationEvent and UnlockCityClickNavigationEvent;
        /// while true, city clicks are only logged.
        /// </summary>
        private bool _cityClickNavigationLocked;
        /// <summary>
        /// Kept as a field only so FtuePowerupWidgetEvent can be forwarded into the top panel; it
        /// is assigned in OnInitialize, before any event can arrive.
        /// </summary>
        private ControllerBase _topPanelController;

        /// <summary>
        /// Completes with the left panel's "gifts" button once InitializeLeftPanel has built that
        /// panel, letting the friends center wait for the button even when opened earlier. If the
        /// left panel never completes, this task never completes.
        /// </summary>
        private readonly TaskCompletionSource<AbstractButtonNode> _loadGiftCenterButton =
            new TaskCompletionSource<AbstractButtonNode>();

        
        /// <summary>
        /// Only stores the injected services; no canvas, view or child controller is created until
        /// OnInitialize.
        /// </summary>
        public FaceliftMapPanelController(
            Parameters parameters,
            Game game,
            IRoundProcessingSettings roundProcessingSettings,
            IUiFactory uiFactory,
            IControllerFactory controllerFactory,
            ISessionUpdateService sessionUpdateService,
            ICityDataRepository cityDataRepository,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IFeaturedSystemWorkflowManager featuredSystemWorkflowManager,
            IMapTutorialWorkflowManager mapTutorialWorkflowManager,
            ICitiesRepository citiesRepository,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand,
            ViewContextFactory viewContextFactory,
            IAlertSpotManager alertSpotManager,
            IOverlayFactory overlayFactory,
            IFriendsApi friendsApi,
            IShowCityConnectionLostPopupCommand showConnectionLostPopupCommand,
            INetworkExecutionStrategyBuilder strategyBuilder,
            IPaymentFlowResultHandler paymentFlowResultHandler,
            IOpenTournamentCommand openTournamentCommand,
            ITournamentService tournamentService,
            IUnockCityEventProducer unlockCityEventProducer,
            ICityAvailabilityProvider cityAvailabilityProvider,
            IErrorHandler errorHandler,
            Func<int, ICityFacade> cityFacadeFactory,
            ICheckGdprCommand checkGdprCommand,
            IPreloadResourcesCommand preloadResourcesCommand,
            IViewDecorator viewDecorator,
            ICityDisconnectCommand cityDisconnectCommand,
            IHandlePendingSlotsRewardsCommand handlePendingSlotsRewardsCommand,
            IHandleCityAccessibleCommand handleCityAccessibleCommand,
            AmbientContext ambientContext,
            IMapPanelFeatureLauncher[] featureLaunchers,
            ICityPreviewFacade cityPreviewFacade,
            IFeatureSystemObserver featureSystemObserver,
            IMapPanelControllerInitializer[] controllerInitializers,
            IOpenFriendsCenterCommand openFriendsCenterCommand,
            IFtueInfoFacade ftueInfoFacade,
            IOpenFriendsPanelCommand openFriendsPanelCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ITeamsSettings teamsSettings)
        {
            _roundProcessingSettings = roundProcessingSettings;
            _parameters = parameters;
            _game = game;
            _uiFactory = uiFactory;
            _controllerFactory = controllerFactory;
            _sessionUpdateService = sessionUpdateService;
            _cityDataRepository = cityDataRepository;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredSystemWorkflowManager = featuredSystemWorkflowManager;
            _mapTutorialWorkflowManager = mapTutorialWorkflowManager;
            _citiesRepository = citiesRepository;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _viewContextFactory = viewContextFactory;
            _overlayFactory = overlayFactory;
            _friendsApi = friendsApi;
            _showConnectionLostPopupCommand = showConnectionLostPopupCommand;
            _strategyBuilder = strategyBuilder;
            _paymentFlowResultHandler = paymentFlowResultHandler;
            _openTournamentCommand = openTournamentCommand;
            _tournamentService = tournamentService;
            _unlockCityEventProducer = unlockCityEventProducer;
            _cityAvailabilityProvider = cityAvailabilityProvider;
            _cityFacadeFactory = cityFacadeFactory;
            _checkGdprCommand = checkGdprCommand;
            _preloadResourcesCommand = preloadResourcesCommand;
            _viewDecorator = viewDecorator;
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
            _ftueInfoFacade = ftueInfoFacade;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _teamsSettings = teamsSettings;
        }

        protected override void OnInitialize()
        {
            // Every canvas is created here but only attached to Canvas in OnStart, where its draw
            // order is set.
            _worldCanvas = new ContainerNode(_game) { Id = "world" };

            _leftPanelCanvas = new ContainerNode(_game) { Id = "left_panel_canvas" };
            _sidePanelCanvas = new ContainerNode(_game) { Id = "side_panel_canvas" };

            _featuredCanvas = new ContainerNode(_game) { Id = "featured_canvas" };
            // Only the featured, popup and postcard canvases get their own view contexts; they are
            // disposed in OnDispose after the canvases.
            _featuredViewContext = _viewContextFactory(_featuredCanvas, "Featured");

            _popupCanvas = new ContainerNode(_game){ Id = "popup_canvas" };
            _popupViewContext = _viewContextFactory(_popupCanvas, "Map Popup");

            _postcardCanvas = new ContainerNode(_game){ Id = "postcard_canvas" };
            _postcardViewContext = _viewContextFactory(_postcardCanvas, "Postcard");
            _topPanelCanvas = new ContainerNode(_game) { Id = "top_panel_canvas" };

            _tutorialLowerCanvas = new ContainerNode(_game) { Id = "shared_tutorial_lower_canvas" };
            _tutorialUpperCanvas = new ContainerNode(_game) { Id = "shared_tutorial_upper_canvas" };

            _lobbyNotificationsCanvas = new ContainerNode(_game) { Id = "LobbyNotification" };

            // The map panel view hosts the scroll arrows and switch button toggled later by
            // CreateAndAddWorldController and HandleMapScrollEvent.
            _mapPanel = _uiFactory.Create<IMapPanelView>();
            _viewDecorator.Decorate(_mapPanel, DecorationPlace.Lobby);

            // These controllers are built synchronously, so _topPanelController is set before any
            // event reaches HandleEvent; the left, friends, round-result and teams panels are
            // built asynchronously in OnStart instead.
            CreateAndAddWorldController();

            InitializeTopPanel();
            InitializeSidePanel();
            InitializeTournamentController();
            InitializeLobbyNotificationsController();
            // IgnoreIf makes the strategy swallow ApiResponseException, so
            // ShowFriendNotInCityPopupAsync sees a result that is not completed rather than an
            // exception.
            _getFriendInfoStrategy = _strategyBuilder.IgnoreIf<ApiResponseException>().Build<GetFriendInfoResponse>();

            // Runs after all built-in setup so each initializer can rely on the canvases and
            // controllers above being present.
            foreach (var controllerInitializer in _controllerInitializers)
            {
                controllerInitializer.Initialize(this);
            }
        }

        protected override void OnStart()
        {
            // These subscriptions are removed in OnStop, so tutorial visibility changes and city
            // unlocks only affect this screen while it is started.
            _mapTutorialWorkflowManager.ChangePostcardActivity += ChangePostcardActivity;
            _mapTutorialWorkflowManager.ChangeHudPanelsVisibility += ChangeHudPanelsVisibility;
            _unlockCityEventProducer.CityUnlocked += OnCityUnlocked;

            // Draw order decides stacking: the world sits at -1 behind the map panel at 0, and the
            // notification canvas at 9 draws above popups at 8, the upper tutorial at 7 and the
            // HUD panels at 4 to 6.
            Canvas.AddChildWithDrawOrder(_worldCanvas, -1);

            Canvas.AddChildWithDrawOrder(_mapPanel, 0);
            Canvas.AddChildWithDrawOrder(_featuredCanvas, 1);
            Canvas.AddChildWithDrawOrder(_tutorialLowerCanvas, 2);
            Canvas.AddChildWithDrawOrder(_postcardCanvas, 3);
            Canvas.AddChildWithDrawOrder(_topPanelCanvas, 4);
            Canvas.AddChildWithDrawOrder(_leftPanelCanvas, 5);
            Canvas.AddChildWithDrawOrder(_sidePanelCanvas, 6);
            Canvas.AddChildWithDrawOrder(_tutorialUpperCanvas, 7);
            Canvas.AddChildWithDrawOrder(_popupCanvas, 8);
            Canvas.AddChildWithDrawOrder(_lobbyNotificationsCanvas, 9);
            // These four calls are async void: each returns at its first await, so OnStart
            // finishes before the panels exist, and they run only after the canvases they draw
            // into are attached.
            InitializeLeftPanel();
            InitializeFriendsPanelController();
            InitializeProcessRoundResultController();
            InitializeTeamsController();
            // The GDPR check is started without being awaited and uses StopToken, so stopping the
            // controller can cancel it.
            _checkGdprCommand.Execute(ViewContext, StopToken);
        }

        protected override void OnStop()
        {
            // Session updates are stopped first so no update cycle runs while the panels are being
            // detached.
            _sessionUpdateService.Stop();

            _mapTutorialWorkflowManager.ChangePostcardActivity -= ChangePostcardActivity;
            _mapTutorialWorkflowManager.ChangeHudPanelsVisibility -= ChangeHudPanelsVisibility;
            _unlockCityEventProducer.CityUnlocked -= OnCityUnlocked;

            // Detaching does not dispose; the same nodes stay alive for OnDispose.
            Canvas.RemoveChild(_worldCanvas);
            Canvas.RemoveChild(_mapPanel);
            Canvas.RemoveChild(_postcardCanvas);
            Canvas.RemoveChild(_tutorialLowerCanvas);
            Canvas.RemoveChild(_leftPanelCanvas);
            Canvas.RemoveChild(_sidePanelCanvas);
            Canvas.RemoveChild(_featuredCanvas);
            Canvas.RemoveChild(_topPanelCanvas);
            Canvas.RemoveChild(_popupCanvas);
            Canvas.RemoveChild(_tutorialUpperCanvas);
            Canvas.RemoveChild(_lobbyNotificationsCanvas);
        }

        protected override void OnDispose()
        {
            // Canvases are disposed before the view contexts built on them, the reverse of their
            // creation in OnInitialize.
            _worldCanvas.Dispose();
            _mapPanel.Dispose();
            _postcardCanvas.Dispose();
            _leftPanelCanvas.Dispose();
            _sidePanelCanvas.Dispose();
            _featuredCanvas.Dispose();
            _topPanelCanvas.Dispose();
            _popupCanvas.Dispose();
            _tutorialLowerCanvas.Dispose();
            _tutorialUpperCanvas.Dispose();
            _lobbyNotificationsCanvas.Dispose();
            _postcardViewContext.Dispose();
            _popupViewContext.Dispose();
            _featuredViewContext.Dispose();
        }

        /// <summary>
        /// Checks event types one by one and returns at the first match; true means handled.
        /// Anything no branch or launcher claims falls through to base.HandleEvent.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is IMapScrollEvent mapScrollEvent)
            {
                return HandleMapScrollEvent(mapScrollEvent);
            }

            if (e is DailyBonusClosedEvent)
            {
                _mapTutorialWorkflowManager.ReportDailyBonusClosed();
                return true;
            }
            
            if (e is PostcardOpeningEvent)
            {
                _mapTutorialWorkflowManager.ReportPostcardOpening();
                return true;
            }

            if (e is PostcardCloseEvent)
            {
                _mapTutorialWorkflowManager.ReportPostcardClosed();
                return true;
            }

            // City clicks are handled asynchronously in HandleCityClickedEvent but reported as
            // handled at once.
            if (e is CityClickedEvent cityClickedEvent)
            {
                HandleCityClickedEvent(cityClickedEvent);
                return true;
            }

            // StartGameFromPostcard is async void, so the scroll runs as soon as the postcard flow
            // first awaits, not after the postcard closes.
            if (e is CityTicketEvent cityTicketEvent)
            {
                StartGameFromPostcard(cityTicketEvent.CityId, Vector2D.Zero);
                ScrollToCity(cityTicketEvent.CityId);
                return true;
            }

            if (e is ShowCityPostcardEvent showPostcardEvent)
            {
                // With a callback event, completion of that callback is tied to the postcard flow
                // for the event's city and AutoLoad; without one, the postcard starts
                // fire-and-forget.
                if (showPostcardEvent.CallbackEvent != null)
                {
                    HandleAsyncEvent(showPostcardEvent.CallbackEvent,
                        ev => StartGameFromPostcardAsync(showPostcardEvent.CityId, Vector2D.Zero, showPostcardEvent.AutoLoad));
                }
                else
                {
                    StartGameFromPostcard(showPostcardEvent.CityId, Vector2D.Zero);
                }

                return true;
            }

            if (e is ShowCityPostcardAsyncEvent showCityPostcardAsyncEvent)
            {
                HandleAsyncEvent<ShowCityPostcardAsyncEvent>(showCityPostcardAsyncEvent,
                    ev => StartGameFromPostcardAsync(ev.CityId, Vector2D.Zero, false));
                return true;
            }

            if (e is PaymentFlowResult paymentFlowResult)
            {
                _paymentFlowResultHandler.Handle(this, paymentFlowResult);
                return true;
            }

            if (e is OpenTournamentEvent openTournamentEvent)
            {
                StartGameFromPostcard(openTournamentEvent.ConnectionSettings.CityId, Vector2D.Zero);
                return true;
            }

            if (e is JoinToFriendCityEvent joinToFriendEvent)
            {
                // Friend joins use the "friend_join" source plus the friend's user id and source
                // id, unlike ordinary lobby loads, which pass only a city id and "lobby".
                var settings = new CityConnectionSettings(joinToFriendEvent.CityId, "friend_join", joinToFriendEvent.UserId, joinToFriendEvent.SourceUuid);
                LoadCity(settings);
                return true;
            }

            if (e is LoadCityAsyncEvent loadCityEvent)
            {
                var connectionSettings = new CityConnectionSettings(loadCityEvent.CityId, "lobby");
                // The async event is handed a task factory, so it completes with the whole
                // LoadCityAsync flow, including any postcard.
                HandleAsyncEvent<LoadCityAsyncEvent>(loadCityEvent, _ => LoadCityAsync(connectionSettings));
                return true;
            }

            if (e is LoadCityImmediateEvent loadImmediateCityEvent)
            {
                // Unlike LoadCityAsyncEvent, the load task is handed to
                // TaskExtensions.AvoidUnobserved rather than awaited, so this branch returns
                // immediately.
                TaskExtensions.AvoidUnobserved(LoadCityAsync(loadImmediateCityEvent.Settings));
                return true;
            }

            if (e is LockBalanceUpdateEvent)
            {
                _sessionUpdateService.Stop();
                return true;
            }

            if (e is UnlockBalanceUpdateEvent)
            {
                // The unlock can arrive after the controller has stopped; restarting session
                // updates then would outlive the screen, so it is skipped.
                if (IsControllerAlive)
                {
                    _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.FeatureConfirmAction);
                }

                return true;
            }
            
            if (e is LockCityClickNavigationEvent)
            {
                _cityClickNavigationLocked = true;
                return true;
            }
            
            if (e is UnlockCityClickNavigationEvent)
            {
                _cityClickNavigationLocked = false;
                return true;
            }

            if (e is OpenFriendsCenterAsyncEvent openFriendsCenterAsyncEvent)
            {
                OpenNewFriendsCenter(openFriendsCenterAsyncEvent);
                return true;
            }
            
            if (e is FtuePowerupWidgetEvent)
            {
                // Diving dispatch sends the event into the top panel controller only; no other
                // child sees it from here.
                _topPanelController.DispatchDivingEvent(e);
                return true;
            }

            if (e is OpenFriendsPanelEvent openFriendsPanelEvent)
            {
                OpenFriendsPanel(openFriendsPanelEvent.StartedTab);
                return true;
            }

            if (e is UpdateMenuButtonIndicationEvent)
            {
                // The friends panel may not exist yet, or at all; the event is still reported
                // handled.
                _mapFriendsPanelController?.DispatchBubblingEvent(e);
                return true;
            }

            // Example: launcher A returns false with ForceEventHandled true, so the event is
            // swallowed and any async event completed, and launcher B is never asked. A matching
            // launcher launches the feature and also ends the loop.
            foreach (var launcher in _featureLaunchers)
            {
                if (launcher.CheckConditions(e, out var launchOptions))
                {
                    LaunchFeature(e, launcher, launchOptions);
                    return true;
                }

                // launchOptions is read even when CheckConditions returns false, so launchers must
                // set ForceEventHandled on every path.
                if (launchOptions.ForceEventHandled)
                {
                    if (e is IAsyncEvent asyncEvent)
                    {
                        asyncEvent.Complete();
                    }

                    return true;
                }
            }

            return base.HandleEvent(e);
        }

        private void ChangePostcardActivity(bool isActive)
        {
            // The postcard canvas is hidden rather than detached, so an open postcard keeps its
            // state while a tutorial deactivates it.
            _postcardCanvas.Hidden = !isActive;
        }

        private void ChangeHudPanelsVisibility(bool isVisible)
        {
            // Only the HUD-style canvases are toggled; the world, map panel, postcard and both
            // tutorial canvases stay visible.
            _leftPanelCanvas.Visible = isVisible;
            _topPanelCanvas.Visible = isVisible;
            _sidePanelCanvas.Visible = isVisible;
            _popupCanvas.Visible = isVisible;
            _featuredCanvas.Visible = isVisible;
            _lobbyNotificationsCanvas.Visible = isVisible;
        }

        /// <summary>
        /// Each unlocked city is loaded with the "lobby" source, the same path as a lobby
        /// LoadCityAsyncEvent.
        /// </summary>
        private async void OnCityUnlocked(int id)
        {
            await LoadCityAsync(new CityConnectionSettings(id, "lobby"));
        }

        /// <summary>
        /// Closing is awaited so the old postcard has finished before the field is cleared; with no
        /// postcard open it completes immediately.
        /// </summary>
        private async Task ClosePostcardAsync()
        {
            if (_postcardController != null)
            {
                _postcardController.Close();
                await _postcardController.WaitForResultAsync(this);
                _postcardController = null;
            }
        }

        private void CreateAndAddWorldController()
        {
            // The switch button and both scroll arrows start hidden; HandleMapScrollEvent shows
            // the arrows once the map leaves its top or bottom edge.
            _mapPanel.HideSwitchButton();
            _mapPanel.ScrollUpVisible = false;
            _mapPanel.ScrollDownVisible = false;

            _createControllerCommand.CreateAndAddController<WorldController>(this, null, null, _worldCanvas);
        }

        /// <summary>
        /// SuppressDispose is called before the load starts, so the disposer's using block in
        /// ProcessGameResultAsync does not end by disposing event stream city fields that the new
        /// load needs.
        /// </summary>
        private Task SuppressDisposeAndLoadCityAsync(EventStreamCityFieldsDisposer eventStreamCityFieldsDisposer, CityConnectionSettings settings)
        {
            eventStreamCityFieldsDisposer.SuppressDispose();
            return LoadCityAsync(settings);
        }

        private void OnScrollUpClicked()
        {
            Log.Trace("OnScrollUpClicked");
            // Sends the up scroll request diving into the children, where the world controller can
            // act on it.
            DispatchDivingEvent(ScrollClickedEvent.Up);
        }

        private void OnScrollDownClicked()
        {
            Log.Trace("OnScrollDownClicked");
            DispatchDivingEvent(ScrollClickedEvent.Down);
        }

        private async void OpenNewFriendsCenter(OpenFriendsCenterAsyncEvent openFriendsCenterAsyncEvent)
        {
            // The child view context lives only until the friends center command finishes and is
            // then disposed; the gift-center button task lets the command wait for the left panel.
            using (var childContext = ViewContext.CreateChild())
            {
                await _openFriendsCenterCommand.ExecuteAsync(this, openFriendsCenterAsyncEvent.OpenRequestsPanelAtStart,
                    childContext, _loadGiftCenterButton.Task);
            }
        }
        
        private async void OpenFriendsPanel(InvitePopupTab startedTab)
        {
            using (var childContext = ViewContext.CreateChild())
            {
                // Opens with PredefinedTriggeringParams.NoFriendsPermission and the "FriendsPanel"
                // name, on the tab the event asked for.
                await _openFriendsPanelCommand.OpenFriendsPanelAsync(this, PredefinedTriggeringParams.NoFriendsPermission, startedTab, "FriendsPanel", childContext);
            }
        }

        /// <summary>
        /// async void because HandleEvent must return synchronously; errors inside the launch are
        /// not seen by the caller.
        /// </summary>
        private async void LaunchFeature(IEvent e, IMapPanelFeatureLauncher launcher, MapPanelFeatureLaunchOptions options)
        {
            if (options.ForceClosePostcard)
            {
                await ClosePostcardAsync();

                // Closing the postcard awaits, so the controller may have been stopped meanwhile;
                // launching then would attach to a dead parent.
                if (!IsControllerAlive)
                {
                    return;
                }
            }

            var context = new MapPanelFeatureLaunchContext
            {
                Parent = this,
                ViewContext = _popupViewContext,
            };
            if (options.HandleAsyncEvent)
            {
                // With HandleAsyncEvent set, the event is cast to AsyncEvent and the launch runs
                // under it; a non-async event gives null here.
                HandleAsyncEvent(e as AsyncEvent, a => launcher.LaunchAsync(a, context));
            }
            else
            {
                await launcher.LaunchAsync(e, context);
            }
        }

        private Task ProcessMapPanelParametersAsync()
        {
            // Game and feature results run their own flows, which start session updates
            // themselves; any other result, or none, starts them here with the ExitingCity
            // trigger.
            switch (_parameters.ReturnToMapResult)
            {
                case GameResultBase gameResult:
                    // Need to restore SessionUpdateService
                    return ProcessGameResultAsync(gameResult);
                case FeatureResult featureResult:
                    // Need to restore SessionUpdateService
                    return ProcessFeatureResultAsync(featureResult);
            }

            // No need to wait when SessionUpdateService is completed
            _sessionUpdateService.Start(
                ViewContext,
                StopToken,
                CheckUpdatesTriggerSource.ExitingCity,
                updateFromServerIfTimePassed: true);
            return Task.CompletedTask;
        }

        private Task ProcessFeatureResultAsync(FeatureResult featureResult)
        {
            // No need to wait when SessionUpdateService is completed
            _sessionUpdateService.Start(
                ViewContext,
                StopToken,
                CheckUpdatesTriggerSource.FeatureConfirmAction);

            // Only CommandResult carries follow-up work, which is run with this controller as the
            // parent; other feature results finish after session updates restart.
            switch (featureResult)
            {
                case CommandResult result:
                    return result.Command.ExecuteAsync(this);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs follow-up work in a fixed order: settle the pending bingo round, handle slots
        /// rewards, restart session updates, refresh tournaments, then show at most one
        /// result-specific popup or reload, and trigger forced features only for results none of
        /// those branches returned on.
        /// </summary>
        private async Task ProcessGameResultAsync(GameResultBase gameResult)
        {
            // We want to control the disposal of event stream specifically for city loading cases.

            using (var eventStreamCityFieldsDisposer = new EventStreamCityFieldsDisposer(_ambientContext))
            {
                var isExtendedRefundFlowApplied = false;
                var disconnectedResult = gameResult as GameDisconnectedResult;

                // Example: a bingo result waiting for a round and not a disconnect triggers a
                // disconnect; NeedRefundUser triggers one even for a disconnect result. A null
                // round state skips both.
                if (gameResult.GameInfo is BingoGameInfo bingoInfo
                    && bingoInfo.BingoRoundStateInfo != null
                    && ((bingoInfo.BingoRoundStateInfo.IsUserWaitRound && disconnectedResult == null)
                        || bingoInfo.BingoRoundStateInfo.NeedRefundUser))
                {
                    var disconnectParameters = bingoInfo.ToDisconnectParameters();
                    // Remembered so that an extended refund flow suppresses the connection-lost
                    // popup shown further down.
                    isExtendedRefundFlowApplied = disconnectParameters.IsExtendedRefundFlow;
                    await _cityDisconnectCommand.ExecuteAsync(this, disconnectParameters);
                }

                if (gameResult.GameInfo is SlotsGameInfo slotsInfo && slotsInfo.NeedHandleRewards)
                {
                    await HandlePendingSlotsRewardsAsync(slotsInfo.CityId);
                }

                // The disconnect and rewards awaits can outlast the controller; without this
                // check, session updates would be restarted for a stopped screen.
                if (!IsControllerAlive)
                {
                    return;
                }

                // Need to restore SessionUpdateService when all info about pending round session finished processing
                var isNeedLockCheckUpdates = false;
                if (disconnectedResult != null)
                {
                    // Update checks are locked only when the player chose to disconnect; any other
                    // reason, or a result that is not a disconnect, leaves them unlocked.
                    isNeedLockCheckUpdates = disconnectedResult.Reason == DisconnectReason.UserAction;
                }

                _sessionUpdateService.Start(ViewContext, StopToken, CheckUpdatesTriggerSource.FeatureConfirmAction, false,
                    isNeedLockCheckUpdates);
                var cityModel = _citiesRepository.Get(gameResult.GameInfo.CityId);

                if (cityModel != null && cityModel.Tournament)
                {
                    _tournamentService.RunOnce();
                }
                
                // Results completed with an event stop here, skipping popups and forced features.
                if (gameResult is GameCompleteWithEventResult)
                {
                    return;
                }

                if (gameResult is GameDisconnectedResult disconnectedWithFeedbackResult && !isExtendedRefundFlowApplied)
                {
                    await _showConnectionLostPopupCommand.ExecuteAsync(this, disconnectedWithFeedbackResult.Reason);
                }

                // Reconnect results end the flow after the popup, whether or not the player picked
                // a city to load.
                if (gameResult is GameReconnectResult reconnectResult)
                {
                    var cityConnectionSettings = await ShowFriendNotInCityPopupAsync(
                        reconnectResult.NewCityId, reconnectResult.OldCityId, reconnectResult.FriendId);
                    if (cityConnectionSettings != null)
                    {
                        await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, cityConnectionSettings);
                    }

                    return;
                }

                if (gameResult is GameFailedResult gameFailureResult)
                {
                    // Code 109 asks whether to find another room and reloads the same city from
                    // the lobby if so; 460 reports the error with an empty message and shows the
                    // expired-invite popup; other codes show an error popup only when positive.
                    switch (gameFailureResult.Code)
                    {
                        case 109:
                            var behavior = await _showConnectionLostPopupCommand.ExecuteAsync(this, DisconnectReason.ApiError);
                            if (behavior == BehaviorAfterConnectionLostAction.FindAnotherRoom)
                            {
                                var connectionSettings = new CityConnectionSettings(
                                    gameFailureResult.GameInfo.CityId,
                                    "lobby");
                                await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, connectionSettings);
                            }

                            break;
                        case 460:
                            _errorHandler.Handle(new ReportableError(gameFailureResult.Code, "", null));
                            await ShowInvitationExpiredPopupAsync(ViewContext, StopToken);
                            break;
                        default:
                            if (gameFailureResult.Code > 0)
                            {
                                var reportableError = new ReportableError(gameFailureResult.Code, gameFailureResult.Message, null);
                                await _errorHandler.HandleWithErrorPopupAsync(reportableError, ViewContext, StopToken);
                            }

                            break;
                    }

                    return;
                }

                // Popups above may have been awaited for a long time, so liveness is checked again
                // before triggering forced features.
                if (!IsControllerAlive)
                {
                    return;
                }

                await _featuredSystemWorkflowManager.TriggerForcedFeaturesAsync(this);
            }
        }

        private Task HandlePendingSlotsRewardsAsync(int cityId)
        {
            return _handlePendingSlotsRewardsCommand.ExecuteAsync(this, cityId);
        }

        private async void InitializeLeftPanel()
        {
            // Created with a null first argument and attached with AddController only if creation
            // completed; a cancelled build through StopToken leaves the gift-center task pending.
            var result = await _createControllerCommand.CreateControllerAsync<LeftPanelController>(
                null, _popupViewContext, _leftPanelCanvas, stopToken: StopToken);
            if (result.IsCompleted)
            {
                AddController(result.Result);
                var giftCenterButton = _leftPanelCanvas.FindByIdAndVerify<AbstractButtonNode>("gifts");
                // TrySetResult keeps a second completion from throwing, since the task can be set
                // only once.
                _loadGiftCenterButton.TrySetResult(giftCenterButton);
            }
        }

        private async void InitializeFriendsPanelController()
        {
            if (!_bingoSocialNetworkSettings.IsSocialInteractionFeatureActive)
            {
                return;
            }
            
            var isResourcesLoaded = true;
            // With relations active, the matching checkpoint, new friends center or friend bonus,
            // must preload first; without relations nothing is preloaded and the panel is created
            // directly.
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                var checkpoint = _bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled
                    ? PackageAttributes.Checkpoints.NewFriendsCenter
                    : PackageAttributes.Checkpoints.FriendBonus;
                
                // isPreloadOptional is false, so a failed preload returns false and the friends
                // panel is not created; the cache mode keeps the resources cached after the
                // preload.
                isResourcesLoaded = await _preloadResourcesCommand.ExecuteAsync(
                    checkpoint,
                    viewContext: _popupViewContext,
                    stopToken: StopToken,
                    cacheMode: PreloadMode.SetToCacheNotRemoveAfterComplete,
                    isPreloadOptional: false);
            }

            if (isResourcesLoaded)
            {
                var result = await _createControllerCommand.CreateControllerAsync<MapFriendsPanelController>(
                    viewContext: _popupViewContext, canvas: _sidePanelCanvas, stopToken: StopToken);
                if (result.IsCompleted)
                {
                    // Stored so UpdateMenuButtonIndicationEvent can be forwarded; it stays null on
                    // every path that returns early or fails.
                    _mapFriendsPanelController = result.Result;
                    AddController(_mapFriendsPanelController);
                }
            }
        }
        
        private async void InitializeTeamsController()
        {
            if (!_teamsSettings.IsFeatureActive)
            {
                return;
            }

            // The teams badge shares the side panel canvas with the friends panel and side panel
            // controller.
            var result = await _createControllerCommand.CreateControllerAsync<MapTeamsBadgeController>(
                viewContext: _popupViewContext, canvas: _sidePanelCanvas, stopToken: StopToken);
            if (result.IsCompleted)
            {
                AddController(result.Result);
            }
        }
        
        private async void InitializeProcessRoundResultController()
        {
            // Only the new round processing mode gets this controller, placed on the popup canvas.
            if (_roundProcessingSettings.NewRoundProcessingEnabled)
            {
                var result = await _createControllerCommand.CreateControllerAsync<ProcessRoundResultController>(
                    viewContext: _popupViewContext, canvas: _popupCanvas, stopToken: StopToken);
                if (result.IsCompleted)
                {
                    AddController(result.Result);
                }
            }
        }

        private void InitializeLobbyNotificationsController()
        {
            // Built synchronously with this controller as parent, on the canvas drawn topmost.
            _createControllerCommand.CreateAndAddController<LobbyNotificationsController>(this, null, null, _lobbyNotificationsCanvas);
        }

        private void InitializeTopPanel()
        {
            // Both appearance flags are passed as true to TopPanelAppearanceConfiguration.
            var topPanelControllerParameters = new TopPanelController.Parameters(new TopPanelAppearanceConfiguration(true, true));

            _topPanelController = _controllerFactory.
                CreateEx<TopPanelController, TopPanelController.Parameters>(topPanelControllerParameters)
                .WithContext(_popupViewContext)
                .WithCanvas(_topPanelCanvas)
                .BuildBase();

            AddController(_topPanelController );
        }

        private void InitializeSidePanel()
        {
            // The side panel's Parameters type is written in full because the bare name refers to
            // this controller's own nested Parameters class.
            var sidePanelController = _controllerFactory.
                CreateEx<MapSidePanelController, BB.App.Panels.Side.Parameters>(BB.App.Panels.Side.Parameters.Default)
                .WithContext(_popupViewContext)
                .WithCanvas(_sidePanelCanvas)
                .BuildBase();

            AddController(sidePanelController);
        }

        private void InitializeTournamentController()
        {
            // The tournament service controller gets a context but no canvas, so it adds nothing
            // visible to this screen.
            var tournamentServiceControllerParameters = new TournamentServiceController.Parameters(true);
            var tournamentServiceController = _controllerFactory.
                CreateEx<TournamentServiceController, TournamentServiceController.Parameters>(tournamentServiceControllerParameters)
                .WithContext(_popupViewContext)
                .BuildBase();

            AddController(tournamentServiceController);
        }

        /// <summary>
        /// Leaving an edge shows that edge's arrow and reaching it hides it again; any other map
        /// scroll event is still reported handled without change.
        /// </summary>
        private bool HandleMapScrollEvent(IMapScrollEvent e)
        {
            if (e is TopLeftEvent)
            {
                _mapPanel.ScrollUpVisible = true;
            }
            else if (e is TopReachedEvent)
            {
                _mapPanel.ScrollUpVisible = false;
            }
            else if (e is BottomLeftEvent)
            {
                _mapPanel.ScrollDownVisible = true;
            }
            else if (e is BottomReachedEvent)
            {
                _mapPanel.ScrollDownVisible = false;
            }
            
            return true;
        }
        
        /// <summary>
        /// The checks run in a fixed order: the navigation lock first, then the FTUE in-town step,
        /// which loads the city directly, then a city feature, and only if none applies a postcard
        /// anchored at the click position.
        /// </summary>
        private async void HandleCityClickedEvent(CityClickedEvent clickedEvent)
        {
            if (_cityClickNavigationLocked)
            {
                Log.Warn("City navigation is locked");
                return;
            }
            
            if (_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.FtueInTown))
            {
                var settings = new CityConnectionSettings(clickedEvent.Id, "lobby");
                LoadCity(settings);
            }
            else if (!await TriggerCityFeatureAsync(clickedEvent.Id))
            {
                StartGameFromPostcard(clickedEvent.Id, clickedEvent.Position);
            }
        }
        
        private Task<bool> TriggerCityFeatureAsync(int cityId)
        {
            // A city missing from the data repository, or one without a city feature, yields false
            // so the caller falls back to the postcard.
            if (!_cityDataRepository.TryGet(cityId, out var cityData) || !cityData.HasCityFeature)
            {
                return Task.FromResult(false);
            }
            // The feature id comes from the city's carousel state; the triggering system's boolean
            // decides whether the postcard is skipped.
            return _featuredTriggeringSystem.TriggerAsync(cityData.CarouselState.FeatureId, this);
        }

        private void ScrollToCity(int cityId)
        {
            // Get is dereferenced directly, so the city must be present in the repository.
            var cityType = _citiesRepository.Get(cityId).Type;
            DispatchDivingEvent(new ScrollToCityEvent(cityId, cityType));
        }

        private async Task LoadCityAsync(CityConnectionSettings cityConnectionSettings)
        {
            // An unknown city id is only logged; nothing is shown to the player.
            var model = _citiesRepository.Get(cityConnectionSettings.CityId);
            if (model == null)
            {
                Log.Error($"City '{cityConnectionSettings.CityId}' not found");
                return;
            }

            // Tournament cities always go through the postcard flow, which opens the tournament
            // instead of starting the game directly.
            if (model.Tournament)
            {
                await StartGameFromPostcardAsync(cityConnectionSettings, Vector2D.Zero);
            }
            else
            {
                await StartGameAsync(cityConnectionSettings);
            }
        }

        /// <summary>
        /// async void wrappers like this let synchronous event handlers start a flow without
        /// awaiting it; exceptions are not returned to the caller.
        /// </summary>
        private async void LoadCity(CityConnectionSettings cityConnectionSettings)
        {
            await LoadCityAsync(cityConnectionSettings);
        }

        private async void StartGameFromPostcard(int cityId, Vector2D position, bool autoLoad = false)
        {
            await StartGameFromPostcardAsync(cityId, position, autoLoad);
        }

        private Task StartGameFromPostcardAsync(int cityId, Vector2D position, bool autoLoad = false)
        {
            var settings = new CityConnectionSettings(cityId, "lobby");
            return StartGameFromPostcardAsync(settings, position, autoLoad);
        }

        /// <summary>
        /// Example: an unlocked city whose assets are not loaded and cannot be opened yet shows a
        /// postcard with autoLoad true; a locked city shows it with autoLoad false.
        /// </summary>
        private async Task StartGameAsync(CityConnectionSettings settings)
        {
            if (!await CanStartGameAsync(settings.CityId))
            {
                return;
            }
            var cityAvailability = _cityAvailabilityProvider.GetCityAvailability(settings.CityId);
            var cityModel = _citiesRepository.Get(settings.CityId);
            if (cityAvailability.CanBeOpened)
            {
                // The game start is dispatched as an async event and awaited, so the spinner
                // overlay and the session update lock stay in place until it completes; the lock
                // is released before the overlay.
                _featureSystemObserver.ClearHandling();
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                using (await _sessionUpdateService.LockAsync())
                {
                    await DispatchAsyncEventAsync(
                        new GameStartRequestedEvent(settings, cityModel.Type));
                }
            }
            else
            {
                var autoLoad = !cityAvailability.IsLocked && !cityAvailability.AreAssetsLoaded;
                await StartGameFromPostcardAsync(settings, Vector2D.Zero, autoLoad);
            }
        }

        /// <summary>
        /// Opens either the tournament screen or a postcard, then, if the player confirmed, starts
        /// the game with the settings the postcard returned, which may differ from the input.
        /// StartGameAsync can route back here when the city still cannot be opened.
        /// </summary>
        private async Task StartGameFromPostcardAsync(CityConnectionSettings settings, Vector2D position, bool autoLoad = false)
        {
            if (!await CanStartGameAsync(settings.CityId))
            {
                return;
            }

            // Dispatched before the alert spot is disabled, matching the tutorial report that
            // HandleEvent makes for the same event type.
            DispatchDivingEvent(PostcardOpeningEvent.Default);
            _alertSpotManager.DisableAlertSpot();
            OperationResult<PostcardControllerResult> result;
            if (_citiesRepository.Get(settings.CityId).Tournament)
            {
                result = await _openTournamentCommand.ExecuteAsync(this, _popupViewContext, settings, 
                    autoLoad);
            }
            else
            {
                // Any postcard still open is closed and awaited first, so only one postcard
                // controller exists at a time.
                await ClosePostcardAsync();

                // The postcard gets the popup view context for its own popups, while the
                // controller itself is built in the postcard view context.
                var parameters = new PostcardController.Parameters(settings, position, autoLoad, _popupViewContext);
                _postcardController = await _controllerFactory
                    .CreateEx<PostcardController, PostcardController.Parameters>(parameters)
                    .WithContext(_postcardViewContext)
                    .BuildAsync();
                // The using disposes the postcard once AddAndRemoveControllerAsync has returned
                // its result, before PostcardCloseEvent is dispatched.
                using (_postcardController)
                {
                    DispatchDivingEvent(new PostcardOpenEvent());
                    result = await _createControllerCommand.AddAndRemoveControllerAsync(this, _postcardController, StopToken);
                }

                DispatchDivingEvent(new PostcardCloseEvent());
                _postcardController = null;
            }
            // The game starts only when the controller is still alive, the postcard or tournament
            // flow completed and the result was not cancelled.
            if (IsControllerAlive && result.IsCompleted && !result.Result.IsCanceled)
            {
                await StartGameAsync(result.Result.ConnectionSettings);
            }

            // Re-enabled on every path that reaches here, including a cancelled postcard.
            _alertSpotManager.EnableAlertSpot();
        }

        /// <summary>
        /// Every branch inside the preview check returns false; true is returned only when the
        /// preview policy allows the city and the repository contains it.
        /// </summary>
        private async Task<bool> CanStartGameAsync(int cityId)
        {
            if (!_cityPreviewFacade.CanLaunch(cityId))
            {
                // When preview blocks the launch, the accessible-city command decides what
                // follows; the controller may stop during that await, so liveness is checked next.
                var result = await _handleCityAccessibleCommand.ExecuteAsync(cityId, ViewContext, StopToken);

                if (!IsControllerAlive)
                {
                    return false;
                }

                // A restart request reports error 16301 and bubbles a RestartEvent; an active city
                // returns false silently; any other case logs a warning and reports error 16300.
                if (result.NeedRestart)
                {
                    var reportableError = new ReportableError(
                        16301,
                        $"No city '{cityId}' in local static data.",
                        null);
                    _errorHandler.Handle(reportableError);
                    DispatchBubblingEvent(RestartEvent.Restart);
                }
                else if (result.CityIsActive)
                {
                    return false;
                }
                else
                {
                    var message = $"City '{cityId}' can not be launched by preview policy";
                    Log.Warn(message);
                    _errorHandler.Handle(new ReportableError(16300, message, null));
                }

                return false;
            }

            if (!_citiesRepository.Contains(cityId))
            {
                Log.Error($"City '{cityId}' not found");
                return false;
            }

            return true;
        }

        private Task ShowInvitationExpiredPopupAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup's Unit result is ignored; the returned task completes when the popup does.
            return _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token,
                popup => popup
                    .WithConfiguration(isCentered: true)
                    .WithButtonText("GOT IT")
                    .WithTitle("OOPS…")
                    .WithMessage("Your invite has expired because your friend has exited the game."));
        }

        private async Task<CityConnectionSettings> ShowFriendNotInCityPopupAsync(int newCityId, int oldCityId, string friendId)
        {
            // The new city counts only if its id is positive, the repository knows it and its
            // facade reports the city available and not locked.
            CityModel newCity = null;
            if (newCityId > 0 && _citiesRepository.Contains(newCityId))
            {
                var facade = _cityFacadeFactory(newCityId);
                if (facade.City.IsAvailable && !facade.Locked)
                {
                    newCity = facade.City;
                }
            }

            var oldCityModel = _citiesRepository.Get(oldCityId);
            CityModel leftCity = null;
            CityModel rightCity;
            // Example: with a valid new city the buttons show the old city on the left and the new
            // one on the right; with newCityId 0 the left button is null and only the old city is
            // offered.
            if (newCity != null && newCity.IsAvailable)
            {
                rightCity = newCity;
                leftCity = oldCityModel;
            }
            else
            {
                rightCity = oldCityModel;
            }

            // Stays "Unknown" when the request fails, is ignored by the strategy or finishes after
            // the controller stopped.
            string friendName = "Unknown";
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _getFriendInfoStrategy.ExecuteAsync(() => _friendsApi.GetFriendInfoAsync(friendId), StopToken);
                if (IsControllerAlive && result.IsCompleted)
                {
                    friendName = result.Result.name;
                }
            }

            var popupCityModel = await _showPopupCommand.CreateAndShowPopupAsync<IFriendNotInCityPopup, CityModel>(this,
                popup => popup.WithFriend(friendName).WithCurrentCity(oldCityModel).WithCitiesOnButtons(leftCity, rightCity));
            if (popupCityModel.IsCompleted)
            {
                if (popupCityModel.Result == null) return null;
                // The chosen model is compared by reference with the models passed into the popup:
                // the old city reloads from the lobby, the new city joins the friend with
                // "friend_join", anything else returns null.
                if (popupCityModel.Result == oldCityModel)
                {
                    return new CityConnectionSettings(oldCityId, "lobby");
                }

                if (popupCityModel.Result == newCity)
                {
                    return new CityConnectionSettings(newCityId, "friend_join", friendId);
                }
            }

            return null;
        }

        /// <summary>
        /// Each constructor chains to the shorter one, so fields not passed keep their defaults:
        /// null result, false for both flags.
        /// </summary>
        public class Parameters
        {
            public readonly ReturnToMapResultBase ReturnToMapResult;
            public readonly bool ShouldRedirectToRoom;
            public readonly bool ShouldAutoLoadCity;

            public Parameters() { }

            public Parameters(ReturnToMapResultBase result)
            {
                ReturnToMapResult = result;
            }

            public Parameters(ReturnToMapResultBase result, bool shouldRedirectToRoom) : this(result)
            {
                ShouldRedirectToRoom = shouldRedirectToRoom;
            }

            public Parameters(ReturnToMapResultBase result, bool shouldRedirectToRoom, bool shouldAutoLoadCity)
            : this(result, shouldRedirectToRoom)
            {
                ShouldAutoLoadCity = shouldAutoLoadCity;
            }
        }
    }
}
