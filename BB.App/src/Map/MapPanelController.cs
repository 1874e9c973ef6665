/*
 * Runs the lobby map screen. It builds a stack of layered canvases, shows either the Bingo or the
 * Slots map, each in its own child dependency scope, and routes screen events into city loading,
 * postcard and feature flows. On start it adds its panel controllers, handles whatever result the
 * player came back with (game, feature or none), and then creates the lobby flow controller for
 * the active map. Switching maps opens the new scope and builds the new map controller while the
 * transition animation plays. It then drops the old controller and scope and raises MapSwitched so
 * that code waiting on the switch can go on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.App.Features;
using BB.App.FeaturedSystemObserver;
using BB.App.Games;
using BB.App.GradualLobbyUi;
using BB.App.Map.Bingo;
using BB.App.Map.Composition;
using BB.App.Map.Events;
using BB.App.Map.Lobby;
using BB.App.Map.Models;
using BB.App.Map.Slots;
using BB.App.Map.Views;
using BB.App.Panels.Left;
using BB.App.Panels.Side;
using BB.App.Panels.Side.Friends.FriendsCenter;
using BB.App.Panels.Top;
using BB.App.Teams;
using BB.App.Tutorial.Common;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.Bsn;
using BB.Features.Bsn.Nfc;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityConnectionLost;
using BB.Features.CityDisconnect;
using BB.Features.CityPreview;
using BB.Features.Communication;
using BB.Features.Communication.City;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.Friends;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.User;
using BB.Features.DailyBonus.Events;
using BB.Features.DailyTournaments;
using BB.Features.Decoration;
using BB.Features.ErrorHandling;
using BB.Features.Events;
using BB.Features.Events.SidePanelEvents;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.AlertSpot;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Ftue.PowerupStore;
using BB.Features.Gdpr;
using BB.Features.Infra;
using BB.Features.InGameNotifications;
using BB.Features.InviteFriends;
using BB.Features.Postcard;
using BB.Features.Postcard.Events;
using BB.Features.Resources.Loader;
using BB.Features.Slots;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Teams.Common;
using BB.Features.Utils.ControllerInitializer;
using BB.Features.Views.Generic;
using BB.Features.VipUi;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using XLog;

namespace BB.App.Map
{
	/// <summary>
	/// Lifecycle: OnInitialize builds canvases, the map panel, the first map controller and the
	/// top, side and tournament controllers. OnStart adds the map controller, hooks handlers,
	/// layers the canvases and starts the rest asynchronously. OnStop undoes the hooks and
	/// layering. OnDispose releases what OnInitialize created. The map controller and _mapScope are
	/// always replaced together, because each map controller is resolved from its own scope.
	/// </summary>
	public class MapPanelController : ControllerBase
	{
		/// <summary>
		/// Describes how the map was entered; the parameterless constructor means a fresh entry
		/// with no result to process.
		/// </summary>
		public class Parameters
		{
			/// <summary>
			/// Null on a fresh entry. Its concrete type chooses the processing in
			/// ProcessMapPanelParametersAsync, and its TargetMap picks the first map to show.
			/// </summary>
			public readonly ReturnToMapResultBase ReturnToMapResult;

			/// <summary>
			/// Passed unchanged to the lobby flow controller created by the start flow.
			/// </summary>
			public readonly bool ShouldRedirectToRoom;

			/// <summary>
			/// Passed unchanged to the lobby flow controller created by the start flow.
			/// </summary>
			public readonly bool ShouldAutoLoadCity;

			/// <summary>
			/// True whenever any result was supplied, whatever its type.
			/// </summary>
			public bool IsBackToLobby => ReturnToMapResult != null;

			public Parameters()
			{
			}

			public Parameters(ReturnToMapResultBase result)
			{
				ReturnToMapResult = result;
			}

			/// <summary>
			/// Each wider constructor chains to the narrower one, so the fields it leaves out keep
			/// their defaults.
			/// </summary>
			public Parameters(ReturnToMapResultBase result, bool shouldRedirectToRoom)
				: this(result)
			{
				ShouldRedirectToRoom = shouldRedirectToRoom;
			}

			public Parameters(ReturnToMapResultBase result, bool shouldRedirectToRoom, bool shouldAutoLoadCity)
				: this(result, shouldRedirectToRoom)
			{
				ShouldAutoLoadCity = shouldAutoLoadCity;
			}
		}

		private static readonly Logger Log = LogManager.Default.GetLogger("MapPanelController");

		private readonly MapPanelController.Parameters _parameters;

		private readonly Game _game;

		/// <summary>
		/// Resolved by InitializeLeftPanel with the left panel's "gifts" button. The friends center
		/// command and the lobby flow controllers get only the Task, so they can await the button
		/// even if they start before the left panel has finished building.
		/// </summary>
		private readonly TaskCompletionSource<AbstractButtonNode> _loadGiftCenterButton = new TaskCompletionSource<AbstractButtonNode>();

		private readonly IUiFactory _uiFactory;

		private readonly IControllerFactory _controllerFactory;

		private readonly IContainer _container;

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

		/// <summary>
		/// Built in OnInitialize. It ignores ApiResponseException, so a failed friend lookup leaves
		/// the popup with the default name instead of an error.
		/// </summary>
		private IExecutionStrategy<GetFriendInfoResponse> _getFriendInfoStrategy;

		private readonly IOpenTournamentCommand _openTournamentCommand;

		private readonly ITournamentService _tournamentService;

		private readonly IUnockCityEventProducer _unlockCityEventProducer;

		private readonly ICityAvailabilityProvider _cityAvailabilityProvider;

		private readonly IErrorHandler _errorHandler;

		/// <summary>
		/// Builds a city facade from a city id. The friend-not-in-city flows use it to read
		/// availability and the lock state before offering a city.
		/// </summary>
		private readonly Func<int, ICityFacade> _cityFacadeFactory;

		private readonly ICheckGdprCommand _checkGdprCommand;

		private readonly IPreloadResourcesCommand _preloadResourcesCommand;

		private readonly ICityDisconnectCommand _cityDisconnectCommand;

		private readonly IHandlePendingSlotsRewardsCommand _handlePendingSlotsRewardsCommand;

		private readonly IHandleCityAccessibleCommand _handleCityAccessibleCommand;

		private readonly MapEventAggregator _mapEventAggregator;

		private readonly IMapSettings _mapSettings;

		private readonly IRoundProcessingSettings _roundProcessingSettings;

		private readonly IViewDecorator _viewDecorator;

		private readonly AmbientContext _ambientContext;

		/// <summary>
		/// Consulted in array order for any event HandleEvent does not match explicitly.
		/// </summary>
		private readonly IMapPanelFeatureLauncher[] _featureLaunchers;

		private readonly ICityPreviewFacade _cityPreviewFacade;

		private readonly IFeatureSystemObserver _featureSystemObserver;

		private readonly IVipUiSettings _vipUiSettings;

		/// <summary>
		/// Each one is given this controller at the end of OnInitialize, after the panels and the
		/// map controller exist.
		/// </summary>
		private readonly IMapPanelControllerInitializer[] _controllerInitializers;

		private readonly IOpenFriendsCenterCommand _openFriendsCenterCommand;

		private readonly IOpenFriendsPanelCommand _openFriendsPanelCommand;

		private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

		private readonly ITeamsSettings _teamsSettings;

		private readonly INotificationService _notificationService;

		private readonly INewFriendsCenterViewsFactory _newFriendsCenterViewsFactory;

		private readonly ISocialNetworkFriendsCommunicationService _socialNetworkFriendsCommunicationService;

		private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;

		/// <summary>
		/// Either a BingoMapController or a SlotsMapController; the map type is always inferred
		/// from its runtime type. Created in OnInitialize but only added in OnStart, and replaced
		/// only after a switch has fully finished.
		/// </summary>
		private ControllerBase _currentMapController;

		/// <summary>
		/// Receives the FtuePowerupWidgetEvent forwarded by HandleEvent.
		/// </summary>
		private ControllerBase _topPanelController;

		/// <summary>
		/// Stays null when social interaction is off or the resource preload fails, which is why
		/// HandleEvent uses a null-conditional call on it.
		/// </summary>
		private ConditionallyAddedController<MapFriendsPanelController> _mapFriendsPanelController;

		/// <summary>
		/// Non-null only while a non-tournament postcard is open; ClosePostcardAsync and
		/// StartGameFromPostcardAsync reset it to null.
		/// </summary>
		private PostcardController _postcardController;

		/// <summary>
		/// Hosts the map view and the scroll and switch buttons; map controllers draw into its
		/// MapViewContainer.
		/// </summary>
		private IMapPanelView _mapPanel;

		/// <summary>
		/// The canvases below are layered by OnStart with fixed draw orders, from the map panel at
		/// 0 up to the popup canvas at 8.
		/// </summary>
		private ContainerNode _leftPanelCanvas;

		private ContainerNode _featuredCanvas;

		private ContainerNode _sidePanelCanvas;

		/// <summary>
		/// Passed to map controllers as the featured dock context, so dock content lands on the
		/// featured canvas.
		/// </summary>
		private IViewContext _featuredViewContext;

		private ContainerNode _popupCanvas;

		/// <summary>
		/// Default context for most child controllers and popups created here.
		/// </summary>
		private IViewContext _popupViewContext;

		private ContainerNode _postcardCanvas;

		private ContainerNode _topPanelCanvas;

		private ContainerNode _tutorialLowerCanvas;

		private ContainerNode _tutorialUpperCanvas;

		private IViewContext _postcardViewContext;

		/// <summary>
		/// Child container for the current map, opened by CreateMap or SwitchMap. The old scope is
		/// disposed when it is replaced, and the current one in OnDispose.
		/// </summary>
		private IContainer _mapScope;

		/// <summary>
		/// Set only when ProcessGameResultAsync finishes a disconnect command; the start flow reads
		/// it only after that processing has finished.
		/// </summary>
		private RoomDisconnectedContext _disconnectedContext;

		/// <summary>
		/// Starts with an empty delegate so raising it never needs a null check. It fires when a
		/// switch finishes or the requested map is already shown, and SwitchMapsAsync waits on it.
		/// </summary>
		private event Action MapSwitched = delegate
		{
		};

		/// <summary>
		/// Only stores dependencies; all view and controller construction waits for OnInitialize.
		/// </summary>
		public MapPanelController(Parameters parameters, Game game, IRoundProcessingSettings roundProcessingSettings, IUiFactory uiFactory, IControllerFactory controllerFactory, IContainer container, ISessionUpdateService sessionUpdateService, ICityDataRepository cityDataRepository, IFeaturedTriggeringSystem featuredTriggeringSystem, IFeaturedSystemWorkflowManager featuredSystemWorkflowManager, IMapTutorialWorkflowManager mapTutorialWorkflowManager, ICitiesRepository citiesRepository, IShowPopupCommand showPopupCommand, ICreateControllerCommand createControllerCommand, ViewContextFactory viewContextFactory, IAlertSpotManager alertSpotManager, IOverlayFactory overlayFactory, IFriendsApi friendsApi, IShowCityConnectionLostPopupCommand showConnectionLostPopupCommand, INetworkExecutionStrategyBuilder strategyBuilder, IOpenTournamentCommand openTournamentCommand, ITournamentService tournamentService, IUnockCityEventProducer unlockCityEventProducer, ICityAvailabilityProvider cityAvailabilityProvider, IErrorHandler errorHandler, Func<int, ICityFacade> cityFacadeFactory, ICheckGdprCommand checkGdprCommand, IPreloadResourcesCommand preloadResourcesCommand, MapEventAggregator mapEventAggregator, IMapSettings mapSettings, IViewDecorator viewDecorator, ICityDisconnectCommand cityDisconnectCommand, IHandlePendingSlotsRewardsCommand handlePendingSlotsRewardsCommand, IHandleCityAccessibleCommand handleCityAccessibleCommand, AmbientContext ambientContext, IMapPanelFeatureLauncher[] featureLaunchers, ICityPreviewFacade cityPreviewFacade, IFeatureSystemObserver featureSystemObserver, IVipUiSettings vipUiSettings, IMapPanelControllerInitializer[] controllerInitializers, IOpenFriendsCenterCommand openFriendsCenterCommand, IOpenFriendsPanelCommand openFriendsPanelCommand, IBingoSocialNetworkSettings bingoSocialNetworkSettings, ITeamsSettings teamsSettings, INotificationService notificationService, INewFriendsCenterViewsFactory newFriendsCenterViewsFactory, ISocialNetworkFriendsCommunicationService socialNetworkFriendsCommunicationService, IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics)
		{
			_roundProcessingSettings = roundProcessingSettings;
			_parameters = parameters;
			_game = game;
			_uiFactory = uiFactory;
			_controllerFactory = controllerFactory;
			_container = container;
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
			_openTournamentCommand = openTournamentCommand;
			_tournamentService = tournamentService;
			_unlockCityEventProducer = unlockCityEventProducer;
			_cityAvailabilityProvider = cityAvailabilityProvider;
			_cityFacadeFactory = cityFacadeFactory;
			_checkGdprCommand = checkGdprCommand;
			_preloadResourcesCommand = preloadResourcesCommand;
			_mapEventAggregator = mapEventAggregator;
			_mapSettings = mapSettings;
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
			_vipUiSettings = vipUiSettings;
			_controllerInitializers = controllerInitializers;
			_openFriendsCenterCommand = openFriendsCenterCommand;
			_openFriendsPanelCommand = openFriendsPanelCommand;
			_bingoSocialNetworkSettings = bingoSocialNetworkSettings;
			_teamsSettings = teamsSettings;
			_notificationService = notificationService;
			_newFriendsCenterViewsFactory = newFriendsCenterViewsFactory;
			_socialNetworkFriendsCommunicationService = socialNetworkFriendsCommunicationService;
			_bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
		}

		protected override void OnInitialize()
		{
			// Plain container nodes; the ids let children be found by id, as InitializeLeftPanel
			// does for the gifts button.
			_leftPanelCanvas = new ContainerNode(_game) { Id = "left_panel_canvas" };
			_sidePanelCanvas = new ContainerNode(_game) { Id = "side_panel_canvas" };
			_featuredCanvas = new ContainerNode(_game) { Id = "featured_canvas" };
			// Each view context is bound to its canvas and a label, so UI opened through it
			// appears in that canvas's layer.
			_featuredViewContext = _viewContextFactory(_featuredCanvas, "Featured");
			_popupCanvas = new ContainerNode(_game) { Id = "popup_canvas" };
			_popupViewContext = _viewContextFactory(_popupCanvas, "Map Popup");
			_postcardCanvas = new ContainerNode(_game) { Id = "postcard_canvas" };
			_postcardViewContext = _viewContextFactory(_postcardCanvas, "Postcard");
			_topPanelCanvas = new ContainerNode(_game) { Id = "top_panel_canvas" };
			_tutorialLowerCanvas = new ContainerNode(_game) { Id = "shared_tutorial_lower_canvas" };
			_tutorialUpperCanvas = new ContainerNode(_game) { Id = "shared_tutorial_upper_canvas" };
			// The panel must exist before CreateMap, because the map controller is built into
			// _mapPanel.MapViewContainer.
			_mapPanel = _uiFactory.Create<IMapPanelView>(inStack: true);
			_viewDecorator.Decorate(_mapPanel, DecorationPlace.Right);
			// Bingo is the default. A back-to-lobby entry restores the map named by the result,
			// for example Slots after leaving a slots game.
			MapType mapType = MapType.Bingo;
			if (_parameters.IsBackToLobby)
			{
				mapType = _parameters.ReturnToMapResult.TargetMap;
			}
			AdjustTopScrollArrow();
			CreateMap(mapType);
			InitializeTopPanel();
			InitializeSidePanel();
			InitializeTournamentController();
			// The null argument leaves the ignore condition open for every ApiResponseException.
			_getFriendInfoStrategy = _strategyBuilder.IgnoreIf<ApiResponseException>(null).Build<GetFriendInfoResponse>();
			// Runs last so initializers see the controller with its map, panels and friend
			// strategy already set.
			for (int i = 0; i < _controllerInitializers.Length; i++)
			{
				_controllerInitializers[i].Initialize(this);
			}
		}

		protected override void OnStart()
		{
			// The map controller is created in OnInitialize but attached only now that the
			// controller is starting.
			AddController(_currentMapController);
			// These handlers are removed one for one in OnStop; adding or removing one here needs
			// the same change there.
			_mapPanel.ScrollUpClicked += OnScrollUpClicked;
			_mapPanel.ScrollDownClicked += OnScrollDownClicked;
			_mapPanel.SwitchClicked += OnSwitchClicked;
			_unlockCityEventProducer.CityUnlocked += OnCityUnlocked;
			_mapEventAggregator.SwitchMap.Subscribe(OnSwitchMap);
			// Draw order, bottom to top: map, featured dock, lower tutorial, postcard, top panel,
			// left panel, side panel, upper tutorial, popups. The tutorial layers can therefore
			// highlight from below or above the panels.
			Canvas.AddChildWithDrawOrder(_mapPanel, 0);
			Canvas.AddChildWithDrawOrder(_featuredCanvas, 1);
			Canvas.AddChildWithDrawOrder(_tutorialLowerCanvas, 2);
			Canvas.AddChildWithDrawOrder(_postcardCanvas, 3);
			Canvas.AddChildWithDrawOrder(_topPanelCanvas, 4);
			Canvas.AddChildWithDrawOrder(_leftPanelCanvas, 5);
			Canvas.AddChildWithDrawOrder(_sidePanelCanvas, 6);
			Canvas.AddChildWithDrawOrder(_tutorialUpperCanvas, 7);
			Canvas.AddChildWithDrawOrder(_popupCanvas, 8);
			// These initializers are async void. They run concurrently and each adds its
			// controller when creation completes, so their order of appearance is not fixed.
			InitializeLeftPanel();
			InitializeFriendsPanelController();
			InitializeProcessRoundResultController();
			InitializeTeamsController();
			AddGradualLobbyUiController();
			_checkGdprCommand.Execute(base.ViewContext, base.StopToken);
			// Raised before the start flow begins, so listeners learn the map opened before any
			// result processing.
			_mapEventAggregator.MapOpened.Raise();
			RunMapStartFlow();
		}

		protected override void OnStop()
		{
			// Stops periodic balance and session updates; they are restarted only by an entry flow
			// or an UnlockBalanceUpdateEvent.
			_sessionUpdateService.Stop();
			_mapPanel.ScrollUpClicked -= OnScrollUpClicked;
			_mapPanel.ScrollDownClicked -= OnScrollDownClicked;
			_mapPanel.SwitchClicked -= OnSwitchClicked;
			_unlockCityEventProducer.CityUnlocked -= OnCityUnlocked;
			_mapEventAggregator.SwitchMap.Unsubscribe(OnSwitchMap);
			// Canvases are only detached here; they stay alive until OnDispose so the controller
			// could be started again.
			Canvas.RemoveChild(_mapPanel);
			Canvas.RemoveChild(_postcardCanvas);
			Canvas.RemoveChild(_tutorialLowerCanvas);
			Canvas.RemoveChild(_leftPanelCanvas);
			Canvas.RemoveChild(_sidePanelCanvas);
			Canvas.RemoveChild(_featuredCanvas);
			Canvas.RemoveChild(_topPanelCanvas);
			Canvas.RemoveChild(_popupCanvas);
			Canvas.RemoveChild(_tutorialUpperCanvas);
		}

		protected override void OnDispose()
		{
			// The map controller is disposed before its scope, which is released last because that
			// controller was resolved from it.
			_currentMapController.Dispose();
			_mapPanel.Dispose();
			((GameComponent)_postcardCanvas).Dispose();
			((GameComponent)_leftPanelCanvas).Dispose();
			((GameComponent)_sidePanelCanvas).Dispose();
			((GameComponent)_featuredCanvas).Dispose();
			((GameComponent)_topPanelCanvas).Dispose();
			((GameComponent)_popupCanvas).Dispose();
			((GameComponent)_tutorialLowerCanvas).Dispose();
			((GameComponent)_tutorialUpperCanvas).Dispose();
			_postcardViewContext.Dispose();
			_popupViewContext.Dispose();
			_featuredViewContext.Dispose();
			_mapScope.Dispose();
		}

		/// <summary>
		/// Checks event types in order and stops at the first match; explicit cases win over the
		/// feature launchers, which win over the base handler.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			if (e is IMapScrollEvent e2)
			{
				return HandleMapScrollEvent(e2);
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
			if (e is CityClickedEvent e3)
			{
				HandleCityClickedEvent(e3);
				return true;
			}
			// Opens the city postcard and scrolls to the city without waiting for either. The
			// scroll may first switch to the map that owns the city.
			if (e is BB.Features.CityTickets.Events.CityTicketEvent cityTicketEvent)
			{
				StartGameFromPostcard(cityTicketEvent.CityId, Vector2D.Zero);
				ScrollToCity(cityTicketEvent.CityId);
				return true;
			}
			if (e is ShowCityPostcardEvent showPostcardEvent)
			{
				// With a callback event, that event completes only when the postcard flow ends and
				// honours AutoLoad. Without one the flow runs detached and AutoLoad is not used.
				if (showPostcardEvent.CallbackEvent != null)
				{
					HandleAsyncEvent(showPostcardEvent.CallbackEvent, (IAsyncEvent ev) => StartGameFromPostcardAsync(showPostcardEvent.CityId, Vector2D.Zero, showPostcardEvent.AutoLoad));
				}
				else
				{
					StartGameFromPostcard(showPostcardEvent.CityId, Vector2D.Zero);
				}
				return true;
			}
			if (e is ShowCityPostcardAsyncEvent showCityPostcardAsyncEvent)
			{
				HandleAsyncEvent(showCityPostcardAsyncEvent, (ShowCityPostcardAsyncEvent ev) => StartGameFromPostcardAsync(ev.CityId, Vector2D.Zero));
				return true;
			}
			if (e is BB.Features.DailyTournaments.Events.OpenTournamentEvent openTournamentEvent)
			{
				StartGameFromPostcard(openTournamentEvent.ConnectionSettings.CityId, Vector2D.Zero);
				return true;
			}
			if (e is BB.Features.SocialNetwork.Friends.Events.JoinToFriendCityEvent joinToFriendCityEvent)
			{
				// The "friend_join" source carries the friend's user id and source uuid, unlike
				// the "lobby" source used elsewhere.
				CityConnectionSettings settings = new CityConnectionSettings(joinToFriendCityEvent.CityId, "friend_join", joinToFriendCityEvent.UserId, joinToFriendCityEvent.SourceUuid);
				LoadCity(settings);
				return true;
			}
			if (e is BB.Features.City.Events.LoadCityAsyncEvent loadCityAsyncEvent)
			{
				// Settings are built outside the lambda so the async handler reuses them.
				CityConnectionSettings lobbySettings = new CityConnectionSettings(loadCityAsyncEvent.CityId, "lobby");
				HandleAsyncEvent(loadCityAsyncEvent, (BB.Features.City.Events.LoadCityAsyncEvent _) => LoadCityAsync(lobbySettings));
				return true;
			}
			if (e is BB.App.Games.LoadCityImmediateEvent loadCityImmediateEvent)
			{
				// Not tied to any event completion; AvoidUnobserved keeps an unobserved failure
				// from surfacing.
				LoadCityAsync(loadCityImmediateEvent.Settings).AvoidUnobserved();
				return true;
			}
			if (e is LockBalanceUpdateEvent)
			{
				_sessionUpdateService.Stop();
				return true;
			}
			if (e is UnlockBalanceUpdateEvent)
			{
				// Restarts only while the controller is alive, so an unlock that arrives after
				// stop does not resume updates.
				if (IsControllerAlive)
				{
					_sessionUpdateService.Start(base.ViewContext, base.StopToken, CheckUpdatesTriggerSource.ImmediateCheck);
				}
				return true;
			}
			if (e is OpenFriendsCenterAsyncEvent openFriendsCenterAsyncEvent)
			{
				HandleAsyncEvent(openFriendsCenterAsyncEvent, OpenNewFriendsCenterAsync);
				return true;
			}
			if (e is FtuePowerupWidgetEvent)
			{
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
				// No-op while the friends panel has not been created.
				_mapFriendsPanelController?.DispatchDivingEvent(e);
				return true;
			}
			// Each CheckConditions call overwrites options. A launcher that declines but sets
			// ForceEventHandled swallows the event and completes it if it is async, so anything
			// awaiting it does not hang; later launchers are not asked.
			MapPanelFeatureLaunchOptions options = default(MapPanelFeatureLaunchOptions);
			foreach (IMapPanelFeatureLauncher mapPanelFeatureLauncher in _featureLaunchers)
			{
				if (mapPanelFeatureLauncher.CheckConditions(e, out options))
				{
					LaunchFeature(e, mapPanelFeatureLauncher, options);
					return true;
				}
				if (options.ForceEventHandled)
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

		/// <summary>
		/// Uses a short-lived child view context, disposed when the command finishes, and hands
		/// over the gift button task so the center can wait for the button.
		/// </summary>
		private async Task OpenNewFriendsCenterAsync(OpenFriendsCenterAsyncEvent openFriendsCenterAsyncEvent)
		{
			IViewContext childContext = base.ViewContext.CreateChild();
			using (childContext)
			{
				await _openFriendsCenterCommand.ExecuteAsync(this, openFriendsCenterAsyncEvent.OpenRequestsPanelAtStart, childContext, _loadGiftCenterButton.Task);
			}
		}

		/// <summary>
		/// Fire-and-forget; the child view context lives until the friends panel command completes.
		/// </summary>
		private async void OpenFriendsPanel(InvitePopupTab startedTab)
		{
			IViewContext childContext = base.ViewContext.CreateChild();
			using (childContext)
			{
				await _openFriendsPanelCommand.OpenFriendsPanelAsync(this, PredefinedTriggeringParams.NoFriendsPermission, startedTab, "FriendsPanel", childContext);
			}
		}

		/// <summary>
		/// When asked, closes any open postcard first and returns if the controller stopped during
		/// that await. Launchers always get the popup view context and this controller as parent.
		/// </summary>
		private async void LaunchFeature(IEvent e, IMapPanelFeatureLauncher launcher, MapPanelFeatureLaunchOptions options)
		{
			if (options.ForceClosePostcard)
			{
				await ClosePostcardAsync();
				if (!IsControllerAlive)
				{
					return;
				}
			}
			MapPanelFeatureLaunchContext context = new MapPanelFeatureLaunchContext
			{
				Parent = this,
				ViewContext = _popupViewContext
			};
			if (options.HandleAsyncEvent)
			{
				// In the async-event path the launch becomes the event's completion, so the
				// event's sender waits for the launcher.
				AsyncEvent asyncEvent = e as AsyncEvent;
				HandleAsyncEvent(asyncEvent, (AsyncEvent a) => launcher.LaunchAsync(a, context));
			}
			else
			{
				await launcher.LaunchAsync(e, context);
			}
		}

		/// <summary>
		/// Used only for the first map. The switch button is set to offer the other map, e.g. the
		/// Bingo map shows the Slots switch.
		/// </summary>
		private void CreateMap(MapType mapType)
		{
			if (mapType == MapType.Bingo)
			{
				_mapScope = OpenBingoMapScope();
				_currentMapController = this.CreateMapController<BingoMapController>(_mapScope);
				_mapPanel.SetSlotsSwitchButton();
			}
			else
			{
				_mapScope = OpenSlotMapScope();
				_currentMapController = this.CreateMapController<SlotsMapController>(_mapScope);
				_mapPanel.SetBingoSwitchButton();
			}
		}

		private IContainer OpenSlotMapScope()
		{
			// Each map gets a named child scope loaded with its map module and content module.
			// Disposing the scope releases everything resolved for that map.
			return _container.OpenScope("SlotMap", delegate(ContainerBuilder builder)
			{
				new SlotMapModule().Load(builder);
				new SlotMapContentModule().Load(builder);
			});
		}

		private IContainer OpenBingoMapScope()
		{
			return _container.OpenScope("BingoMap", delegate(ContainerBuilder builder)
			{
				new BingoMapModule().Load(builder);
				new BingoMapContentModule().Load(builder);
			});
		}

		/// <summary>
		/// When the requested map is already shown, only MapSwitched is raised so waiters in
		/// SwitchMapsAsync resume. Otherwise a real switch starts, for example a Slots request
		/// while Bingo is shown.
		/// </summary>
		private void OnSwitchMap(MapType targetMap)
		{
			if (targetMap == MapType.Bingo && _currentMapController is BingoMapController)
			{
				this.MapSwitched();
			}
			else if (targetMap == MapType.Slots && _currentMapController is SlotsMapController)
			{
				this.MapSwitched();
			}
			else
			{
				SwitchMap();
			}
		}

		/// <summary>
		/// No-op without an open postcard. Otherwise it asks the postcard to close and waits for
		/// its result before clearing the reference.
		/// </summary>
		private async Task ClosePostcardAsync()
		{
			if (_postcardController != null)
			{
				_postcardController.Close();
				await WaitForResultAsync(_postcardController);
				_postcardController = null;
			}
		}

		private void OnSwitchClicked()
		{
			// Toggles: from Bingo it requests Slots, from anything else Bingo.
			MapType type = (!(_currentMapController is BingoMapController)) ? MapType.Bingo : MapType.Slots;
			RaiseSwitchMapEvent(type);
		}

		private void RaiseSwitchMapEvent(MapType type)
		{
			// A Slots request is dropped when the slots map is disabled, and no MapSwitched
			// follows it; Bingo requests always pass.
			if (_mapSettings.SlotsMapEnabled || type != MapType.Slots)
			{
				_mapEventAggregator.SwitchMap.Raise(type);
			}
		}

		/// <summary>
		/// Switching is disabled for the whole swap. Creation of the new controller starts before
		/// the start transition, so both overlap.
		/// </summary>
		private async void SwitchMap()
		{
            Log.Trace("SwitchMap");
            _mapPanel.MapSwitchEnabled = false;
			IContainer oldScope = _mapScope;
			Func<Task> end;
			Task<OperationResult<ControllerBase>> nextMapControllerTask;
			Func<Task> start;
			// Bingo to Slots plays the sunset transition; Slots to Bingo plays sunrise.
			if (_currentMapController is BingoMapController)
			{
				_mapScope = OpenSlotMapScope();
				nextMapControllerTask = this.CreateMapControllerAsync<SlotsMapController>(_mapScope);
				start = () => _mapPanel.SunsetStartAsync();
				end = () => _mapPanel.SunsetEndAsync();
			}
			else
			{
				if (!(_currentMapController is SlotsMapController))
				{
					// Only the two known map controller types can be switched.
					throw new InvalidOperationException();
				}
				_mapScope = OpenBingoMapScope();
				nextMapControllerTask = this.CreateMapControllerAsync<BingoMapController>(_mapScope);
				start = () => _mapPanel.SunriseStartAsync();
				end = () => _mapPanel.SunriseEndAsync();
			}
			await start();
			// Both arrows are shown because the new map has not yet reported its edges; scroll
			// events hide them again later.
			_mapPanel.ScrollUpVisible = true;
			_mapPanel.ScrollDownVisible = true;
			// The old controller goes before its scope is disposed, since it was resolved from
			// that scope; releaseTouches drops any touch it still holds.
			RemoveController(_currentMapController, releaseTouches: true);
			oldScope.Dispose();
			OperationResult<ControllerBase> operationResult = await nextMapControllerTask;
			// If creation did not complete, the old map is already gone and no MapSwitched is
			// raised.
			if (operationResult.IsCompleted)
			{
				ControllerBase nextMapController = operationResult.Result;
				AddController(nextMapController);
				// City clicks are ignored while the end transition plays, through
				// HandleCityClickedEvent.
				using (LockClickNavigation())
				{
					await end();
				}
				// A stop during the transition discards the new controller instead of making it
				// current.
				if (base.StopToken.IsCancellationRequested)
				{
					nextMapController.Dispose();
					return;
				}
				_currentMapController = nextMapController;
				_mapPanel.MapSwitchEnabled = true;
				// A new lobby flow controller is created for every switched map, marked as back to
				// lobby, under the new controller and scope.
				CreateLobbyFlowController(new MapLobbyFlowController.Parameters
				{
					UpperTutorialCanvas = _tutorialUpperCanvas,
					LowerTutorialCanvas = _tutorialLowerCanvas,
					IsBackToLobby = true,
					MapType = ((_currentMapController is BingoMapController) ? MapType.Bingo : MapType.Slots),
					GetGiftCenterButtonTask = _loadGiftCenterButton.Task
				});
				this.MapSwitched();
			}
		}

		/// <summary>
		/// True only between LockClickNavigation and the disposal of its result.
		/// </summary>
		private bool _cityClickNavigationLocked;

		/// <summary>
		/// A plain flag, not a counter: disposing any lock clears it.
		/// </summary>
		private IDisposable LockClickNavigation()
		{
			_cityClickNavigationLocked = true;
			return new DisposableSource(delegate
			{
				_cityClickNavigationLocked = false;
			});
		}

		private void OnScrollUpClicked()
		{
			Log.Trace("OnScrollUpClicked");
			// Scroll buttons only dispatch a diving event; the current map controller does the
			// scrolling.
			DispatchDivingEvent(ScrollClickedEvent.Up);
		}

		private void OnScrollDownClicked()
		{
			Log.Trace("OnScrollDownClicked");
			DispatchDivingEvent(ScrollClickedEvent.Down);
		}

		/// <summary>
		/// Map switching and all notifications stay off until the start flow ends. The flow handles
		/// the entry result first and then creates the lobby flow controller, so
		/// _disconnectedContext is already set when it is read.
		/// </summary>
		private async void RunMapStartFlow()
		{
			_mapPanel.MapSwitchEnabled = false;
			using (_notificationService.Disable(NotificationType.All))
			{
				await new Flow(base.StopToken, "MapPanelStartFlow").WithTask(ProcessMapPanelParametersAsync).WithVoid(delegate
				{
					CreateLobbyFlowController(new MapLobbyFlowController.Parameters
					{
						LowerTutorialCanvas = _tutorialLowerCanvas,
						UpperTutorialCanvas = _tutorialUpperCanvas,
						Context = _disconnectedContext,
						ReturnToMapResult = _parameters.ReturnToMapResult,
						ShouldRedirectToRoom = _parameters.ShouldRedirectToRoom,
						ShouldAutoLoadCity = _parameters.ShouldAutoLoadCity,
						IsBackToLobby = (_parameters.ReturnToMapResult != null),
						MapType = ((_currentMapController is BingoMapController) ? MapType.Bingo : MapType.Slots),
						GetGiftCenterButtonTask = _loadGiftCenterButton.Task
					});
				}).Run();
			}
			_mapPanel.MapSwitchEnabled = true;
		}

		private Task ProcessMapPanelParametersAsync()
		{
			// A game result and a feature result each get their own handling. Anything else, a
			// fresh entry included, starts the daily session check with a restart.
			switch (_parameters.ReturnToMapResult)
			{
			case GameResultBase gameResult:
				return ProcessGameResultAsync(gameResult);
			case FeatureResult featureResult:
				return ProcessFeatureResultAsync(featureResult);
			default:
				_sessionUpdateService.Start(base.ViewContext, base.StopToken, CheckUpdatesTriggerSource.DailyCheck, restart: true);
				return Task.CompletedTask;
			}
		}

		/// <summary>
		/// Coming back from a feature triggers an immediate session check; a CommandResult also
		/// runs its command with this controller as host.
		/// </summary>
		private Task ProcessFeatureResultAsync(FeatureResult featureResult)
		{
			_sessionUpdateService.Start(base.ViewContext, base.StopToken, CheckUpdatesTriggerSource.ImmediateCheck);
			if (featureResult is CommandResult commandResult)
			{
				return commandResult.Command.ExecuteAsync(this);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// The disposer clears per-city fields from the ambient context when this method ends,
		/// unless a follow-up city load suppresses that. The refund flag is kept to skip the
		/// connection-lost popup later.
		/// </summary>
		private async Task ProcessGameResultAsync(GameResultBase gameResult)
		{
			EventStreamCityFieldsDisposer eventStreamCityFieldsDisposer = new EventStreamCityFieldsDisposer(_ambientContext);
			using (eventStreamCityFieldsDisposer)
			{
				bool isExtendedRefundFlowApplied = false;
				GameDisconnectedResult disconnectedResult = gameResult as GameDisconnectedResult;
				// The disconnect command runs for a Bingo round that needs a refund, or one where
				// the user was waiting for a round and the result is not a disconnect. Example:
				// waiting for a round with a GameDisconnectedResult and no refund needed skips it.
				if (gameResult.GameInfo is BingoGameInfo gameInfo && gameInfo.BingoRoundStateInfo != null && ((gameInfo.BingoRoundStateInfo.IsUserWaitRound && disconnectedResult == null) || gameInfo.BingoRoundStateInfo.NeedRefundUser))
				{
					DisconnectParameters disconnectParameters = gameInfo.ToDisconnectParameters();
					isExtendedRefundFlowApplied = disconnectParameters.IsExtendedRefundFlow;
					OperationResult<ProcessRoundResponse> operationResult = await _cityDisconnectCommand.ExecuteAsync(this, disconnectParameters);
					if (operationResult.IsCompleted)
					{
						_disconnectedContext = operationResult.Result.ToLobbyFlowContext();
					}
				}
				// Pending slots rewards are settled before the session update starts.
				if (gameResult.GameInfo is SlotsGameInfo info && info.NeedHandleRewards)
				{
					await HandlePendingSlotsRewardsAsync(info.CityId);
				}
				// Everything below is skipped if the controller stopped during the awaits above.
				if (IsControllerAlive)
				{
					bool needForcedFullSessionUpdate = false;
					if (disconnectedResult != null)
					{
						// Only a storage migration disconnect forces a full session update.
						needForcedFullSessionUpdate = disconnectedResult.Reason == DisconnectReason.StorageMigration;
					}
					_sessionUpdateService.Start(base.ViewContext, base.StopToken, CheckUpdatesTriggerSource.ImmediateCheck, restart: false, needForcedFullSessionUpdate);
					CityModel cityModel = _citiesRepository.Get(gameResult.GameInfo.CityId);
					// Returning from a tournament city runs the tournament service once to refresh
					// its state.
					if (cityModel != null && cityModel.Tournament)
					{
						_tournamentService.RunOnce();
					}
					// A completion that carries an event ends processing here: no popups and no
					// forced features.
					if (gameResult is GameCompleteWithEventResult)
					{
						return;
					}
					// The connection-lost popup is skipped when the extended refund flow already
					// handled the disconnect.
					if (gameResult is GameDisconnectedResult gameDisconnectedResult && !isExtendedRefundFlowApplied)
					{
						await _showConnectionLostPopupCommand.ExecuteAsync(this, gameDisconnectedResult.Reason);
					}
					if (gameResult is GameReconnectResult gameReconnectResult)
					{
						// The popup returns null when the player picks no city; otherwise the
						// chosen city is loaded and keeps the ambient city fields.
						CityConnectionSettings settings = await ShowFriendNotInCityPopupAsync(gameReconnectResult.ActualCityId, gameReconnectResult.NewCityId, gameReconnectResult.OldCityId, gameReconnectResult.FriendId);
						if (settings != null)
						{
							await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, settings);
						}
					}
					else if (gameResult is GameFailedResult gameFailureResult)
					{
						if (gameFailureResult.Code == 109)
						{
							// Only when the player picks JoinToCity in the popup is the same city
							// loaded again from the lobby.
							if (await _showConnectionLostPopupCommand.ExecuteAsync(this, DisconnectReason.CityIsBusy) == BehaviorAfterConnectionLostAction.JoinToCity)
							{
								CityConnectionSettings lobbySettings = new CityConnectionSettings(gameFailureResult.GameInfo.CityId, "lobby");
								await SuppressDisposeAndLoadCityAsync(eventStreamCityFieldsDisposer, lobbySettings);
							}
						}
					}
					else if (IsControllerAlive)
					{
						await _featuredSystemWorkflowManager.TriggerForcedFeaturesAsync(this);
					}
				}
			}
		}

		private Task HandlePendingSlotsRewardsAsync(int cityId)
		{
			return _handlePendingSlotsRewardsCommand.ExecuteAsync(this, cityId);
		}

		private void CreateLobbyFlowController(MapLobbyFlowController.Parameters parameters)
		{
			// The lobby flow controller hangs under the current map controller and uses its view
			// context and map scope, so it goes away with that map.
			_createControllerCommand.CreateAndAddController<MapLobbyFlowController, MapLobbyFlowController.Parameters>(_currentMapController, parameters, null, _currentMapController.ViewContext, null, _mapScope);
		}

		private async void InitializeLeftPanel()
		{
			// Left panel controls draw in the left canvas but open UI through the popup context.
			OperationResult<LeftPanelController> operationResult = await _createControllerCommand.CreateControllerAsync<LeftPanelController>(null, _popupViewContext, _leftPanelCanvas, null, base.StopToken);
			if (!operationResult.IsCompleted)
			{
				return;
			}
			AddController(operationResult.Result);
			// The gift button task is resolved only when the panel was created; if creation did
			// not complete it stays pending here.
			AbstractButtonNode result = _leftPanelCanvas.FindById<AbstractButtonNode>("gifts");
			_loadGiftCenterButton.TrySetResult(result);
		}

		private async void InitializeFriendsPanelController()
		{
			// Without social interaction no friends panel exists and the field stays null.
			if (!_bingoSocialNetworkSettings.IsSocialInteractionFeatureActive)
			{
				return;
			}
			// No preload is needed when relations are off, so the panel is built directly.
			bool flag = true;
			if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
			{
				// Preloads the new or the classic friends center resources, depending on the
				// feature flag. The panel is built only if the preload reports success.
				Checkpoints checkpoints = _bingoSocialNetworkSettings.IsNewFriendsCenterFeatureEnabled ?
					Checkpoints.NewFriendsCenter : Checkpoints.FriendsCenter;
				flag = await _preloadResourcesCommand.ExecuteAsync(checkpoints, _popupViewContext, base.StopToken, PreloadMode.Activity);
			}
			if (flag)
			{
				OperationResult<ConditionallyAddedController<MapFriendsPanelController>> operationResult = await _createControllerCommand.CreateControllerAsync<ConditionallyAddedController<MapFriendsPanelController>>(null, _popupViewContext, _sidePanelCanvas, null, base.StopToken);
				if (operationResult.IsCompleted)
				{
					_mapFriendsPanelController = operationResult.Result;
					AddController(_mapFriendsPanelController);
				}
			}
		}

		private async void InitializeTeamsController()
		{
			// Skipped entirely when teams are inactive; the badge shares the side panel canvas.
			if (!_teamsSettings.IsFeatureActive)
			{
				return;
			}
			OperationResult<MapTeamsBadgeController> operationResult = await _createControllerCommand.CreateControllerAsync<MapTeamsBadgeController>(null, _popupViewContext, _sidePanelCanvas, null, base.StopToken);
			if (operationResult.IsCompleted)
			{
				AddController(operationResult.Result);
			}
		}

		private async void InitializeProcessRoundResultController()
		{
			// Created only with the new round processing enabled; it lives on the popup canvas.
			if (_roundProcessingSettings.NewRoundProcessingEnabled)
			{
				OperationResult<ProcessRoundResultController> operationResult = await _createControllerCommand.CreateControllerAsync<ProcessRoundResultController>(null, _popupViewContext, _popupCanvas, null, base.StopToken);
				if (operationResult.IsCompleted)
				{
					AddController(operationResult.Result);
				}
			}
		}

		private void AddGradualLobbyUiController()
		{
			// Its views go on the left panel canvas, alongside the left panel.
			_createControllerCommand.CreateAndAddController<GradualLobbyUiController>(this, null, _popupViewContext, _leftPanelCanvas);
		}

		private void InitializeTopPanel()
		{
			// The top panel on the map shows both the balance and the coin shop.
			TopPanelController.Parameters parameters = new TopPanelController.Parameters(new TopPanelAppearanceConfiguration(showBalance: true, showCoinShop: true));
			_topPanelController = _controllerFactory.CreateEx<TopPanelController, TopPanelController.Parameters>(parameters).WithContext(_popupViewContext).WithCanvas(_topPanelCanvas)
				.BuildBase();
			AddController(_topPanelController);
		}

		private void InitializeSidePanel()
		{
			// Built synchronously with default side panel parameters and added immediately.
			ControllerBase item = _controllerFactory.CreateEx<MapSidePanelController, BB.App.Panels.Side.Parameters>(BB.App.Panels.Side.Parameters.Default).WithContext(_popupViewContext).WithCanvas(_sidePanelCanvas)
				.BuildBase();
			AddController(item);
		}

		private void InitializeTournamentController()
		{
			// Has a context but no canvas, and fetches with a delay.
			TournamentServiceController.Parameters parameters = new TournamentServiceController.Parameters(fetchWithDelay: true);
			ControllerBase item = _controllerFactory.CreateEx<TournamentServiceController, TournamentServiceController.Parameters>(parameters).WithContext(_popupViewContext).BuildBase();
			AddController(item);
		}

		private bool HandleMapScrollEvent(IMapScrollEvent e)
		{
			// An arrow hides when its edge is reached and shows again when the map scrolls away.
			// Any scroll event counts as handled, even an unmatched subtype.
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
		/// Clicks are dropped with a warning during a map switch transition. Otherwise a city
		/// feature gets the first chance, and the postcard opens only if no feature took the click.
		/// </summary>
		private async void HandleCityClickedEvent(CityClickedEvent clickedEvent)
		{
			if (_cityClickNavigationLocked)
			{
				Log.Warn("City navigation is locked");
			}
			else if (!(await TriggerCityFeatureAsync(clickedEvent.Id)))
			{
				StartGameFromPostcard(clickedEvent.Id, clickedEvent.Position);
			}
		}

		private Task<bool> TriggerCityFeatureAsync(int cityId)
		{
			// Returns false when the city has no data or no city feature. Otherwise the carousel's
			// feature id goes to the triggering system, whose result decides.
			if (!_cityDataRepository.TryGet(cityId, out var data) || !data.HasCityFeature)
			{
				return Task.FromResult(result: false);
			}
			return _featuredTriggeringSystem.TriggerAsync(data.CarouselState.FeatureId, this);
		}

		private async void ScrollToCity(int cityId)
		{
			// Switches to the map that owns the city's type and waits for that before asking the
			// map to scroll to it.
			CityType gameType = _citiesRepository.Get(cityId).Type;
			await SwitchMapsAsync(gameType.ToMapType(), base.StopToken);
			DispatchDivingEvent(new ScrollToCityEvent(cityId, gameType));
		}

		private Task SwitchMapsAsync(MapType type, CancellationToken token)
		{
			// Subscribing before raising means a MapSwitched fired during the raise is still seen.
			// The handler is removed when the task ends, and the token can end the wait early.
			Task task = TaskUtils.FromEvent(delegate(Action e)
			{
				this.MapSwitched += e;
			}, delegate(Action e)
			{
				this.MapSwitched -= e;
			});
			RaiseSwitchMapEvent(type);
			return task.WithFastCancellation(token);
		}

		/// <summary>
		/// Used for switches: no target city and no gradual featured dock. The typed result is
		/// narrowed to ControllerBase, and the default result means creation did not complete.
		/// </summary>
		private async Task<OperationResult<ControllerBase>> CreateMapControllerAsync<TMapController>(IContainer container) where TMapController : ControllerBase
		{
			MapSectionsController.MapSectionsParams controllerParameters = new MapSectionsController.MapSectionsParams();
			MapControllerBase.MapControllerParams @params = new MapControllerBase.MapControllerParams
			{
				MapSetionsParams = controllerParameters,
				FeaturedDockViewContext = _featuredViewContext,
				GradualFeaturedDockAllowed = false
			};
			OperationResult<TMapController> operationResult = await _createControllerCommand.CreateControllerAsync<TMapController, MapControllerBase.MapControllerParams>(@params, null, _popupViewContext, _mapPanel.MapViewContainer, container, base.StopToken);
			return (!operationResult.IsCompleted) ? default(OperationResult<ControllerBase>) : new OperationResult<ControllerBase>(operationResult.Result);
		}

		/// <summary>
		/// Used for the first map only. It focuses the city from a returning game result, or 0 when
		/// there is none, and allows the gradual featured dock.
		/// </summary>
		private ControllerBase CreateMapController<TMapController>(IContainer container) where TMapController : ControllerBase
		{
			MapSectionsController.MapSectionsParams controllerParameters = new MapSectionsController.MapSectionsParams
			{
				CityId = (_parameters.ReturnToMapResult as GameResultBase)?.GameInfo.CityId ?? 0
			};
			MapControllerBase.MapControllerParams @params = new MapControllerBase.MapControllerParams
			{
				MapSetionsParams = controllerParameters,
				FeaturedDockViewContext = _featuredViewContext,
				GradualFeaturedDockAllowed = true
			};
			return _controllerFactory.CreateEx<TMapController, MapControllerBase.MapControllerParams>(@params, container).WithContext(_popupViewContext).WithCanvas(_mapPanel.MapViewContainer)
				.BuildBase();
		}

		private async void OnCityUnlocked(int id)
		{
			// A newly unlocked city is loaded with the "lobby" source.
			await LoadCityAsync(new CityConnectionSettings(id, "lobby"));
		}

		private Task SuppressDisposeAndLoadCityAsync(EventStreamCityFieldsDisposer eventStreamCityFieldsDisposer, CityConnectionSettings settings)
		{
			// Keeps the ambient city fields for the next city instead of clearing them when game
			// result processing ends.
			eventStreamCityFieldsDisposer.SuppressDispose();
			return LoadCityAsync(settings);
		}

		private async Task LoadCityAsync(CityConnectionSettings cityConnectionSettings)
		{
			// Unknown cities are logged and ignored. Tournament cities always go through the
			// postcard path, which opens the tournament command; others try a direct start first.
			CityModel city = _citiesRepository.Get(cityConnectionSettings.CityId);
			if (city == null)
			{
				Log.Error($"City '{cityConnectionSettings.CityId}' not found");
				return;
			}
			if (city.Tournament)
			{
				await StartGameFromPostcardAsync(cityConnectionSettings, Vector2D.Zero);
			}
			else
			{
				await StartGameAsync(cityConnectionSettings);
			}
		}

		/// <summary>
		/// Fire-and-forget wrapper for synchronous event handlers.
		/// </summary>
		private async void LoadCity(CityConnectionSettings cityConnectionSettings)
		{
			await LoadCityAsync(cityConnectionSettings);
		}

		/// <summary>
		/// Fire-and-forget wrapper for synchronous event handlers.
		/// </summary>
		private async void StartGameFromPostcard(int cityId, Vector2D position, bool autoLoad = false)
		{
			await StartGameFromPostcardAsync(cityId, position, autoLoad);
		}

		private Task StartGameFromPostcardAsync(int cityId, Vector2D position, bool autoLoad = false)
		{
			// Entry by city id always uses the "lobby" source.
			CityConnectionSettings settings = new CityConnectionSettings(cityId, "lobby");
			return StartGameFromPostcardAsync(settings, position, autoLoad);
		}

		/// <summary>
		/// A city that can open starts right away: feature handling is cleared, a spinner is shown,
		/// session updates are locked, and the start request is dispatched and awaited. Otherwise
		/// the postcard opens.
		/// </summary>
		private async Task StartGameAsync(CityConnectionSettings settings)
		{
			if (!(await CanStartGameAsync(settings.CityId)))
			{
				return;
			}
			CityAvailability availability = _cityAvailabilityProvider.GetCityAvailability(settings.CityId);
			CityModel city = _citiesRepository.Get(settings.CityId);
			if (availability.CanBeOpened)
			{
				_featureSystemObserver.ClearHandling();
				using (_overlayFactory.Show(base.ViewContext, OverlaySettings.SpinnerOverlay))
				{
					using (await _sessionUpdateService.LockAsync())
					{
						await DispatchAsyncEventAsync(new GameStartRequestedEvent(settings, city.Type));
						return;
					}
				}
			}
			// Auto-load is asked for only when the city is unlocked but its assets are missing.
			// Example: IsLocked false and AreAssetsLoaded false gives true; a locked city gives
			// false.
			bool autoLoad = !availability.IsLocked && !availability.AreAssetsLoaded;
			await StartGameFromPostcardAsync(settings, Vector2D.Zero, autoLoad);
		}

		/// <summary>
		/// The alert spot is off for the whole flow and is re-enabled at the end on every path
		/// after the preliminary check.
		/// </summary>
		private async Task StartGameFromPostcardAsync(CityConnectionSettings settings, Vector2D position, bool autoLoad = false)
		{
			if (!(await CanStartGameAsync(settings.CityId)))
			{
				return;
			}
			DispatchDivingEvent(PostcardOpeningEvent.Default);
			_alertSpotManager.DisableAlertSpot();
			OperationResult<PostcardControllerResult> operationResult;
			// Tournament cities use the tournament command; others get a fresh postcard controller
			// after any open one is closed.
			if (_citiesRepository.Get(settings.CityId).Tournament)
			{
				operationResult = await _openTournamentCommand.ExecuteAsync(this, _popupViewContext, settings, autoLoad);
			}
			else
			{
				await ClosePostcardAsync();
				PostcardController.Parameters parameters = new PostcardController.Parameters(settings, position, autoLoad, _popupViewContext);
				_postcardController = await _controllerFactory.CreateEx<PostcardController, PostcardController.Parameters>(parameters).WithContext(_postcardViewContext).BuildAsync();
				// The postcard controller is disposed after it has been added, run to a result and
				// removed.
				using (_postcardController)
				{
					DispatchDivingEvent(new PostcardOpenEvent());
					operationResult = await _createControllerCommand.AddAndRemoveControllerAsync(this, _postcardController, base.StopToken);
				}
				DispatchDivingEvent(new PostcardCloseEvent());
				_postcardController = null;
			}
			// A confirmed postcard leads to StartGameAsync with the settings the postcard
			// returned. That call can open a postcard again if the city still cannot be opened.
			if (IsControllerAlive && operationResult.IsCompleted && !operationResult.Result.IsCanceled)
			{
				await StartGameAsync(operationResult.Result.ConnectionSettings);
			}
			_alertSpotManager.EnableAlertSpot();
		}

		private async Task<bool> CanStartGameAsync(int cityId)
		{
			// When the preview policy blocks a city, the accessibility command decides what
			// happens. Missing static data triggers an error report and a restart. An active city
			// just returns false. Any other case is logged and reported.
			if (!_cityPreviewFacade.CanLaunch(cityId))
			{
				HandleCityResult handleCityResult = await _handleCityAccessibleCommand.ExecuteAsync(cityId, base.ViewContext, base.StopToken);
				if (!IsControllerAlive)
				{
					return false;
				}
				if (handleCityResult.NeedRestart)
				{
					_errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(16301, $"No city '{cityId}' in local static data."));
					DispatchBubblingEvent(BB.Features.Restart.RestartEvent.Restart);
					return false;
				}
				if (handleCityResult.CityIsActive)
				{
					return false;
				}
				string text = $"City '{cityId}' can not be launched by preview policy";
				Log.Warn(text);
				_errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(16300, text));
				return false;
			}
			// Passing the preview check still requires the city to exist in the repository.
			if (!_citiesRepository.Contains(cityId))
			{
				Log.Error($"City '{cityId}' not found");
				return false;
			}
			return true;
		}

		private void AdjustTopScrollArrow()
		{
			// With the VIP UI enabled the top scroll arrow sits lower.
			if (_vipUiSettings.IsVipUiEnabled)
			{
				_mapPanel.MoveTopScrollArrowLower();
			}
		}

		private Task<CityConnectionSettings> ShowFriendNotInCityPopupAsync(int actualCityId, int newCityId, int oldCityId, string friendId)
		{
			// The NFC flow offers the friend's actual city; the classic flow offers the new city
			// id from the reconnect result.
			if (!_bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled)
			{
				return ProcessFriendNotInCityFlowAsync(newCityId, oldCityId, friendId);
			}
			return ProcessNfcFriendNotInCityFlowAsync(actualCityId, oldCityId, friendId);
		}

		/// <summary>
		/// Offers the friend's city only when its id is positive and known and the city is
		/// available and unlocked. If not, the popup offers the old city and says the room is not
		/// allowed.
		/// </summary>
		private async Task<CityConnectionSettings> ProcessNfcFriendNotInCityFlowAsync(int actualCityId, int oldCityId, string friendId)
		{
			CityModel newCityModel = null;
            if (actualCityId > 0 && _citiesRepository.Contains(actualCityId))
			{
                var newCityFacade = _cityFacadeFactory(actualCityId);

				if (newCityFacade.City.IsAvailable && !newCityFacade.Locked)
				{
					newCityModel = newCityFacade.City;
                }
			}
			CityModel oldCityModel = _citiesRepository.Get(oldCityId);
			// Stays "Unknown" unless the user data lookup completes while the controller is alive.
			string friendName = "Unknown";
			using (_overlayFactory.Show(base.ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				IViewContext childContext = base.ViewContext.CreateChild();
				using (childContext)
				{
					OperationResult<FriendsCenterUserModel> userDataOperation = await _socialNetworkFriendsCommunicationService.GetUserDataAsync(friendId, childContext, base.StopToken);
					if (IsControllerAlive && userDataOperation.IsCompleted)
					{
						friendName = userDataOperation.Result.Profile.UserName;
					}
				}
			}
			INfcFriendNotInCityPopup popupView = _newFriendsCenterViewsFactory.CreateNfcFriendNotInCityPopup();
			// The Shown handler sends the analytics impression and is removed before the popup is
			// disposed.
			popupView.Shown += OnNfcFriendsNotInCityPopupShown;
			popupView.SetFriendsName(friendName);
			if (newCityModel != null && newCityModel.IsAvailable)
			{
				popupView.SetCityToJoin(newCityModel);
				popupView.SetRoomIsAllowedToUserPopupContent();
			}
			else
			{
				popupView.SetCityToJoin(oldCityModel);
				popupView.SetRoomIsNotAllowedToUserPopupContent();
			}
			OperationResult<CityModel> operationResult = await _showPopupCommand.ShowPopupAsync(this, popupView, ShowingBehaviors.DefaultNoTapOutside);
			popupView.Shown -= OnNfcFriendsNotInCityPopupShown;
			popupView.Dispose();
			// The chosen city is matched by reference: the old city rejoins from the lobby, the
			// friend's city joins as "friend_join" with the friend id, and anything else yields
			// null.
			if (operationResult.IsCompleted)
			{
				if (operationResult.Result == null)
				{
					return null;
				}
				if (operationResult.Result == oldCityModel)
				{
					return new CityConnectionSettings(oldCityId, "lobby");
				}
				if (operationResult.Result == newCityModel)
				{
					return new CityConnectionSettings(actualCityId, "friend_join", friendId);
				}
			}
			return null;
		}

		private void OnNfcFriendsNotInCityPopupShown()
		{
			_bingoSocialRelationsAnalytics.SendNfcFriendNotInCityPopupShownImpression();
		}

		/// <summary>
		/// Shows two buttons when the new city is available: old city on the left, new on the
		/// right. Otherwise only the old city is offered, on the right.
		/// </summary>
		private async Task<CityConnectionSettings> ProcessFriendNotInCityFlowAsync(int newCityId, int oldCityId, string friendId)
		{
			CityModel newCityModel = null;
			if (newCityId > 0 && _citiesRepository.Contains(newCityId))
			{
				ICityFacade newCityFacade = _cityFacadeFactory(newCityId);
				if (newCityFacade.City.IsAvailable && !newCityFacade.Locked)
				{
					newCityModel = newCityFacade.City;
				}
			}
			CityModel oldCityModel = _citiesRepository.Get(oldCityId);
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
			string friendName = "Unknown";
			using (_overlayFactory.Show(base.ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				// The friend's name comes from the friends API through the strategy that ignores
				// ApiResponseException.
				OperationResult<GetFriendInfoResponse> operationResult = await _getFriendInfoStrategy.ExecuteAsync(() => _friendsApi.GetFriendInfoAsync(friendId), base.StopToken);
				if (IsControllerAlive && operationResult.IsCompleted)
				{
					friendName = operationResult.Result.name;
				}
			}
			OperationResult<CityModel> popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IFriendNotInCityPopup, CityModel>(this, delegate(IFriendNotInCityPopup p)
			{
				p.WithFriend(friendName).WithCurrentCity(oldCityModel).WithCitiesOnButtons(leftCity, rightCity);
			}, ShowingBehaviors.DefaultNoTapOutside);
			// The same reference matching as the NFC flow, except that the friend join uses the
			// new city id.
			if (popupResult.IsCompleted)
			{
				if (popupResult.Result == null)
				{
					return null;
				}
				if (popupResult.Result == oldCityModel)
				{
					return new CityConnectionSettings(oldCityId, "lobby");
				}
				if (popupResult.Result == newCityModel)
				{
					return new CityConnectionSettings(newCityId, "friend_join", friendId);
				}
			}
			return null;
		}
	}
}
