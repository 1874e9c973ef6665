/*
 * Runs the phase after authentication. Start either finishes at once with the result of an
 * interrupted standalone tutorial, or it shows the auth view, subscribes to close-session and
 * link-account events, and runs a tasks graph whose configuration comes from
 * CreateTasksGraphBuilder and is bound to StopToken. The small private step methods each wrap one
 * service or command call with this controller's ViewContext, Canvas or StopToken. A created HUD
 * controller is parked in _createdDisposableObjects until AddHudController takes it over on the
 * next frame, destroys the auth view and hides the splash. The controller completes only through a
 * close-session request or a tutorial interruption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.App.EventStreaming;
using BB.App.Facelift.Hud;
using BB.App.Facelift.World;
using BB.App.Hud;
using BB.App.Login;
using BB.App.Login.Views.AuthScope;
using BB.App.Map.Sections;
using BB.App.StandaloneTutorial;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.ApplicationUpdate.Commands;
using BB.Features.Appboy;
using BB.Features.Analytics.AppSee;
using BB.Features.Bonuses;
using BB.Features.Bonuses.Communication;
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.User;
using BB.Features.Composition.Infra;
using BB.Features.DailyTournaments;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.PartLoading;
using BB.Features.Ftue.Tips;
using BB.Features.FeatureSettings;
using BB.Features.Facelift;
using BB.Features.Facelift.Model;
using BB.Features.Resources.Loader;
using BB.Features.Security;
using BB.Features.Session;
using BB.Features.Payments.Commands;
using BB.Features.Resources.Remote.Default;
using BB.Features.Resources.Remote.Update;
using BB.Features.User;
using BB.Features.User.Inventory.TierMultipliers;
using BB.Features.StaticDataCache;
using BB.Features.Utils;
using BB.Features.IdentityVerification;
using BB.Features.Login;
using BB.Features.Monitoring;
using BB.Features.Map;
using BB.Features.IxtalorMessaging;
using BB.Features.UserService.Login.Command;
using BB.Features.Views.Generic;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Ccpa.Communication;
using BB.Features.Utils.ControllerInitializer;
using BB.Features.VipChat.Infrastructure;
using BB.Features.EventStream;
using BB.Features.GameStates;
using BB.Features.Infra;
using BB.UI.ShowingBehavior;
using BB.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Components;
using Ioc;
using Core;
using Core.Utils;
using Core.Utils.TasksGraph;
using EventStream;
using BB.Features.Splash;
using BB.MonosyneExt;
using XLog;
using GameState = BB.Features.GameStates.GameState;

namespace BB.App
{
    internal partial class AuthScopeController : ControllerWithResultBase<AuthScopeControllerResult>
    {
        /// <summary>
        /// Carries the standalone tutorial context into the constructor. Its State decides whether
        /// OnStart completes at once, whether the menu scene is chosen, whether updates are checked
        /// and whether the tutorial's second phase is started.
        /// </summary>
        public class Parameters
        {
            public readonly StandaloneTutorialContext StandaloneTutorialContext;

            public Parameters(StandaloneTutorialContext standaloneTutorialContext)
            {
                StandaloneTutorialContext = standaloneTutorialContext;
            }
        }

        /// <summary>
        /// One logger shared by all instances. It is handed to the tasks graph through WithLogger
        /// and is also used to log close-session reasons.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("AuthScopeController", null);
        
        private readonly GameSession _gameSession;
        private readonly ServerSession _serverSession;
        private readonly IAppSee _appSee;
        private readonly AppSeeSettings _appSeeSettings;
        private readonly IEventStream _eventStream;
        private readonly IDownloadInitialResourcesTask _downloadInitialResourcesTask;
        private readonly IDownloadLoginResourcesTask _downloadLoginResourcesTask;
        private readonly IContentProvider _contentProvider;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;
        private readonly ICheckAppAccessCommand _checkAppAccessCommand;
        private readonly ILoginCommand _loginCommand;
        private readonly IInitializePaymentsCommand _initializePaymentsCommand;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly ICurrencyMultiplierService _currencyMultiplierService;
        private readonly IInstrumentationFacade _instrumentationFacade;
        private readonly IErrorHandler _errorHandler;
        private readonly ITournamentService _tournamentService;
        private readonly IAppboyService _appboyService;
        private readonly IGameStateManager _gameStateManager;
        /// <summary>
        /// Each of these gets Initialize(this) in OnInitialize, in array order, before the auth
        /// view exists.
        /// </summary>
        private readonly IAuthScopeControllerInitializer[] _authScopeControllerInitializers;
        private readonly ISplash _splash;
        private readonly IMapInitialLoader _loader;
        private readonly IWorldInitialAssetsLoader _worldLoader;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IUiFactory _uiFactory;
        private readonly ILogoutCommand _logoutCommand;
        private readonly ILinkAccountCommand _linkAccountCommand;
        /// <summary>
        /// Run all at once by ProceedPostLoginCommandsAsync. An empty array yields an
        /// already-completed task.
        /// </summary>
        private readonly IPostLoginCommand[] _postLoginCommands;
        /// <summary>
        /// Run all at once by ExecutePostMapLoadedCommandsAsync, with the same rule for an empty
        /// array.
        /// </summary>
        private readonly IPostMapLoadCommand[] _postMapLoadedCommands;
        private readonly ISyncUserProfileCommand _syncUserProfileCommand;
        private readonly IBingoPointsService _bingoPointsService;
        private readonly IFtueLoader _ftueLoader;
        private readonly IUpdateApplicationCommand _updateApplicationCommand;
        private readonly ILoadingSegmentComposer _loadingSegmentComposer;
        private readonly IPreloadApplicationUpdateCommand _preloadApplicationUpdateCommand;
        /// <summary>
        /// Built once in the constructor and labelled with the controller's name. It tracks each
        /// graph configuration before the graph is created.
        /// </summary>
        private readonly ITaskNodeExecutionObserver _taskNodeExecutionObserver;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly IFtueSettings _ftueSettings;
        /// <summary>
        /// Read many times over the controller's life. Its State can change from Running, so each
        /// check sees the state at the moment it runs, not at construction.
        /// </summary>
        private readonly StandaloneTutorialContext _standaloneTutorialContext;
        private readonly FtuePartLoadingEventAggregator _partLoadingEventAggregator;
        private readonly IVerifyIdentityCommand _verifyIdentityCommand;
        private readonly IStaticDataVerifyCommand _staticDataVerifyCommand;
        private readonly Game _game;
        private readonly ICcpaPrivacyPolicyAcceptanceCommunicationService _ccpaPrivacyPolicyAcceptanceCommunicationService;
        private readonly IVideoAdsInitializer _videoAdsInitializer;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IDefaultResourceSettingsInitializer _defaultResourceSettingsInitializer;
        private readonly IExtractDefaultResourcesCommand _extractDefaultResourcesCommand;
        private readonly IBonusService _bonusService;
        private readonly IRemoteResourceUpdatePollingService _remoteResourceUpdatePollingService;
        private readonly IBonusServiceSettings _bonusServiceSettings;
        private readonly IFaceliftSettings _faceliftSettings;
        private readonly ISceneHolder _sceneHolder;
        private readonly MonitoringEventAggregator _monitoringEventAggregator;
        private readonly IVipChatInitializer _vipChatInitializer;
        /// <summary>
        /// Content nodes held for the controller's lifetime. OnDispose disposes every one and then
        /// empties the list.
        /// </summary>
        private readonly List<ContentNode> _takenContentNodes = new List<ContentNode>();
        /// <summary>
        /// HUD controllers that were created but not yet handed to AddController. AddHudController
        /// removes the one it adopts, and DisposeCreatedObjects disposes whatever is left.
        /// </summary>
        private readonly List<IDisposable> _createdDisposableObjects = new List<IDisposable>();

        /// <summary>
        /// Created in OnInitialize and set to null once AddHudController destroys it. Code that
        /// reads it after the HUD is added must expect null, which is why OnDispose uses
        /// DisposeIfNotNull.
        /// </summary>
        private IAuthScopeView _authScopeView;
        /// <summary>
        /// Stays null unless the Bingo tutorial step is available and creating the tips controller
        /// completes while this controller is still alive.
        /// </summary>
        private FtueTipsController _ftueTipsController;

        /// <summary>
        /// Only stores dependencies. The observer is the one value derived here, and parameters
        /// must be non-null because its context is read straight away.
        /// </summary>
        public AuthScopeController(
            IEventStream eventStream,
            IDownloadInitialResourcesTask downloadInitialResourcesTask,
            IDownloadLoginResourcesTask downloadLoginResourcesTask,
            IContentProvider contentProvider,
            IAuthScopeInitializer[] authScopeInitializers,
            ISessionEventAggregator sessionEventAggregator,
            ILinkAccountEventAggregator linkAccountEventAggregator,
            ICheckAppAccessCommand checkAppAccessCommand,
            ILoginCommand loginCommand,
            IInitializePaymentsCommand initializePaymentsCommand,
            ISessionUpdateService sessionUpdateService,
            ITournamentService tournamentService,
            ISplash splash,
            IMapInitialLoader loader,
            IWorldInitialAssetsLoader worldLoader,
            IShowPopupCommand showPopupCommand,
            IShowErrorPopupCommand showErrorPopupCommand,
            ICreateControllerCommand createControllerCommand,
            IUiFactory uiFactory,
            ILogoutCommand logoutCommand,
            ILinkAccountCommand linkAccountCommand,
            ICurrencyMultiplierService currencyMultiplierService,
            GameSession gameSession,
            ServerSession serverSession,
            IInstrumentationFacade instrumentationFacade,
            IErrorHandler errorHandler,
            IPostLoginCommand[] postLoginCommands,
            IPostMapLoadCommand[] postMapLoadedCommands,
            IAppSee appSee,
            IAppboyService appboyService,
            AppSeeSettings appSeeSettings,
            IGameStateManager gameStateManager,
            IAuthScopeControllerInitializer[] authScopeControllerInitializers,
            ISyncUserProfileCommand syncUserProfileCommand,
            IBingoPointsService bingoPointsService,
            IFtueLoader ftueLoader,
            IUpdateApplicationCommand updateApplicationCommand,
            ILoadingSegmentComposer loadingSegmentComposer,
            IPreloadApplicationUpdateCommand preloadApplicationUpdateCommand,
            Func<string, ITaskNodeExecutionObserver> taskNodeExecutionObserverFactory,
            IFtueInfoFacade ftueInfoFacade,
            IFtueSettings ftueSettings,
            Parameters parameters,
            FtuePartLoadingEventAggregator partLoadingEventAggregator,
            IVerifyIdentityCommand verifyIdentityCommand,
            IStaticDataVerifyCommand staticDataVerifyCommand,
            Game game,
            ICcpaPrivacyPolicyAcceptanceCommunicationService ccpaPrivacyPolicyAcceptanceCommunicationService,
            IVideoAdsInitializer videoAdsInitializer,
            IVipChatInitializer vipChatInitializer,
            AuthenticatedSession authenticatedSession,
            IDefaultResourceSettingsInitializer defaultResourceSettingsInitializer,
            IExtractDefaultResourcesCommand extractDefaultResourcesCommand,
            IBonusService bonusService,
            IRemoteResourceUpdatePollingService remoteResourceUpdatePollingService,
            IBonusServiceSettings bonusServiceSettings,
            IFaceliftSettings faceliftSettings,
            ISceneHolder sceneHolder,
            MonitoringEventAggregator monitoringEventAggregator)
        {
            _eventStream = eventStream;
            _downloadInitialResourcesTask = downloadInitialResourcesTask;
            _downloadLoginResourcesTask = downloadLoginResourcesTask;
            _contentProvider = contentProvider;
            _sessionEventAggregator = sessionEventAggregator;
            _linkAccountEventAggregator = linkAccountEventAggregator;
            _checkAppAccessCommand = checkAppAccessCommand;
            _loginCommand = loginCommand;
            _initializePaymentsCommand = initializePaymentsCommand;
            _sessionUpdateService = sessionUpdateService;
            _tournamentService = tournamentService;
            _splash = splash;
            _loader = loader;
            _worldLoader = worldLoader;
            _showPopupCommand = showPopupCommand;
            _showErrorPopupCommand = showErrorPopupCommand;
            _createControllerCommand = createControllerCommand;
            _uiFactory = uiFactory;
            _logoutCommand = logoutCommand;
            _linkAccountCommand = linkAccountCommand;
            _currencyMultiplierService = currencyMultiplierService;
            _gameSession = gameSession;
            _serverSession = serverSession;
            _instrumentationFacade = instrumentationFacade;
            _errorHandler = errorHandler;
            _postLoginCommands = postLoginCommands;
            _postMapLoadedCommands = postMapLoadedCommands;
            _appSee = appSee;
            _appboyService = appboyService;
            _appSeeSettings = appSeeSettings;
            _gameStateManager = gameStateManager;
            _authScopeControllerInitializers = authScopeControllerInitializers;
            _syncUserProfileCommand = syncUserProfileCommand;
            _bingoPointsService = bingoPointsService;
            _ftueLoader = ftueLoader;
            _updateApplicationCommand = updateApplicationCommand;
            _loadingSegmentComposer = loadingSegmentComposer;
            _preloadApplicationUpdateCommand = preloadApplicationUpdateCommand;
            // The factory is called exactly once, with "AuthScopeController" as the label.
            _taskNodeExecutionObserver = taskNodeExecutionObserverFactory(nameof(AuthScopeController));
            _ftueInfoFacade = ftueInfoFacade;
            _ftueSettings = ftueSettings;
            _standaloneTutorialContext = parameters.StandaloneTutorialContext;
            _partLoadingEventAggregator = partLoadingEventAggregator;
            _verifyIdentityCommand = verifyIdentityCommand;
            _staticDataVerifyCommand = staticDataVerifyCommand;
            _game = game;
            _ccpaPrivacyPolicyAcceptanceCommunicationService = ccpaPrivacyPolicyAcceptanceCommunicationService;
            _videoAdsInitializer = videoAdsInitializer;
            _authenticatedSession = authenticatedSession;
            _defaultResourceSettingsInitializer = defaultResourceSettingsInitializer;
            _extractDefaultResourcesCommand = extractDefaultResourcesCommand;
            _bonusService = bonusService;
            _remoteResourceUpdatePollingService = remoteResourceUpdatePollingService;
            _bonusServiceSettings = bonusServiceSettings;
            _faceliftSettings = faceliftSettings;
            _sceneHolder = sceneHolder;
            _monitoringEventAggregator = monitoringEventAggregator;
            _vipChatInitializer = vipChatInitializer;
        }

        /// <summary>
        /// Order matters. The initializers see this controller before the view is created, and the
        /// content node is taken last.
        /// </summary>
        protected override void OnInitialize()
        {
            foreach (var initializer in _authScopeControllerInitializers)
            {
                initializer.Initialize(this);
            }

            _authScopeView = _uiFactory.Create<IAuthScopeView>();

            // The Contains check means a missing "external/features/lib" node is skipped rather
            // than requested. Any node taken here is disposed in OnDispose.
            if (_contentProvider.Contains("external/features/lib"))
            {
                _takenContentNodes.Add(_contentProvider.Get("external/features/lib"));
            }
        }

        /// <summary>
        /// This is async void, so the caller does not wait for the flow. Graph failures are routed
        /// to the error handler inside RunFlowAsync rather than thrown here.
        /// </summary>
        protected override async void OnStart()
        {
            // An interrupted tutorial completes the controller immediately with the interruption's
            // close reason and login data. In that case no view is added, no events are subscribed
            // and no graph is run.
            var standaloneTutorialCanceled = _standaloneTutorialContext.State == StandaloneTutorialState.Interrupted;

            if (standaloneTutorialCanceled)
            {
                Reason reason = _standaloneTutorialContext.InterruptionReason;
                Complete(new AuthScopeControllerResult(this, reason.CloseSessionReason, reason.LoginData));
                return;
            }

            // Every state except Running switches to the menu scene. A running tutorial keeps the
            // scene it already has.
            var shouldHideSceneInMenu = _standaloneTutorialContext.State != StandaloneTutorialState.Running;

            if (shouldHideSceneInMenu)
                _sceneHolder.Scene = SceneType.Menu;

            // The "ftue" loading segment is added under the same Bingo-step check that gates the
            // tutorial city assets and the tips controller.
            if (_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Bingo))
                _loadingSegmentComposer.AddSegment("ftue");

            _instrumentationFacade.LoggedIn(_gameSession, _authenticatedSession, _serverSession);
            _monitoringEventAggregator.EventFired.Raise("AUTH_SCOPE_START");

            // The event carries the seconds since app start, converted to float. The returned task
            // is not awaited.
            _eventStream.SendImmediatelyAsync(GeneratedEvents.AUTH_SCOPE_START((float)Time.SinceAppStart.TotalSeconds));

            // The view is attached before the subscriptions and the flow, so the task steps can
            // use its tips placeholder.
            Canvas.AddChild(_authScopeView);

            // These subscriptions are paired with the Unsubscribe calls in OnStop. The
            // close-session handler also unsubscribes itself on its first call.
            _sessionEventAggregator.CloseSession.Subscribe(OnCloseSessionRequested);
            _linkAccountEventAggregator.LinkAccount.Subscribe(OnLinkAccount);

            await RunFlowAsync();
        }

        /// <summary>
        /// Undoes OnStart's instrumentation, view attachment and event subscriptions.
        /// </summary>
        protected override void OnStop()
        {
            _instrumentationFacade.LoggedOut();

            Canvas.RemoveChild(_authScopeView);

            _sessionEventAggregator.CloseSession.Unsubscribe(OnCloseSessionRequested);
            _linkAccountEventAggregator.LinkAccount.Unsubscribe(OnLinkAccount);
        }

        /// <summary>
        /// Releases the taken content nodes and the view if it is still held. HUD controllers
        /// parked in _createdDisposableObjects are released by DisposeCreatedObjects instead.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var node in _takenContentNodes)
                node.Dispose();

            _takenContentNodes.Clear();
            _authScopeView.DisposeIfNotNull();
        }

        /// <summary>
        /// Builds a fresh graph and awaits it through a continuation. A faulted graph is therefore
        /// reported by PullException instead of being thrown back to OnStart.
        /// </summary>
        private async Task RunFlowAsync()
        {
            var graph = CreateTasksGraph();

            // ContinueWith without options runs on success, fault and cancellation alike, so
            // PullException sees every outcome.
            await graph.RunAsync().ContinueWith(PullException);

            void PullException(Task<TasksGraph> t)
            {
                // Task.Exception is null when the graph ran to completion or was canceled.
                // Cancellation is therefore never reported.
                var exc = t.Exception;

                if (exc == null)
                    return;

                // Flatten unwraps nested AggregateExceptions so that InnerExceptions holds the
                // leaf exceptions.
                var flatten = exc.Flatten();
                var innerExceptions = flatten.InnerExceptions;
                var unhandledExceptions = innerExceptions.Where(e => e != exc).ToList();

                // When the filtered list is empty the flattened aggregate is reported. Otherwise a
                // new aggregate is built with the original exception first and is flattened again.
                if (unhandledExceptions.Count == 0)
                {
                    exc = flatten;
                }
                else
                {
                    unhandledExceptions.Insert(0, exc);
                    exc = new AggregateException(unhandledExceptions).Flatten();
                }

                // Failures are reported only while StopToken is not canceled, so a graph torn down
                // by stopping the controller shows no error.
                if (!StopToken.IsCancellationRequested)
                {
                    _errorHandler.Handle(exc, "AuthScope tasks are failed");
                }
            }
        }

        /// <summary>
        /// The graph stops starting new work once StopToken is canceled, logs through the shared
        /// Log, and its configuration is tracked before the graph is constructed.
        /// </summary>
        private TasksGraph CreateTasksGraph()
        {
            var tasksGraphConfig = CreateTasksGraphBuilder()
                .WithStartCancellation(StopToken)
                .WithLogger(Log)
                .Build();
            _taskNodeExecutionObserver.Track(tasksGraphConfig);
            return new TasksGraph(tasksGraphConfig);
        }

        /// <summary>
        /// The messaging controller is added as a child of this controller, so its lifetime follows
        /// this one.
        /// </summary>
        private void LaunchMessaging()
        {
            _createControllerCommand.CreateAndAddController<IxtalorMessagingController>(this);
        }

        /// <summary>
        /// Waits until the Login state can be set and then sets it. The wait is abandoned when
        /// StopToken is canceled.
        /// </summary>
        private Task SetInitialGameStateAsync()
        {
            return _gameStateManager.WaitAndSetCurrentStateAsync(GameState.Login, StopToken);
        }

        /// <summary>
        /// Both downloads run together. WhenAll finishes when both are done and faults if either
        /// one faults.
        /// </summary>
        private Task WaitInitialResourcesAsync()
        {
            return Task.WhenAll(
                _downloadLoginResourcesTask.WaitAsync(ViewContext, StopToken),
                _downloadInitialResourcesTask.WaitAsync(ViewContext, StopToken)
            );
        }

        /// <summary>
        /// The check gets this controller and its Canvas, so any UI it shows is placed on this
        /// controller's canvas.
        /// </summary>
        private Task CheckAppAccessAsync()
        {
            return _checkAppAccessCommand.ExecuteAsync(this, Canvas);
        }

        /// <summary>
        /// Logs in with the token held by the server session, so that token must already be set
        /// when this step runs.
        /// </summary>
        private Task LoginAsync()
        {
            return _loginCommand.LoginAsync(_serverSession.LoginToken);
        }

        /// <summary>
        /// The post-login commands start at the same moment rather than one after another, and no
        /// order of completion is defined.
        /// </summary>
        private Task ProceedPostLoginCommandsAsync()
        {
            return Task.WhenAll(_postLoginCommands.Select(x => x.ExecuteAsync(this)));
        }

        /// <summary>
        /// All post-map-load commands run concurrently. The step finishes when the last one
        /// finishes and faults if any of them faults.
        /// </summary>
        private Task ExecutePostMapLoadedCommandsAsync()
        {
            return Task.WhenAll(_postMapLoadedCommands.Select(x => x.ExecuteAsync(this)));
        }

        private void UpdateBingoPoints()
        {
            _bingoPointsService.UpdateBingoPointsInfo();
         }

        /// <summary>
        /// The acceptance value is fetched with StopToken, so stopping the controller cancels the
        /// request.
        /// </summary>
        private Task UpdateCcpaInfoAsync()
        {
            return _ccpaPrivacyPolicyAcceptanceCommunicationService.InitializeAcceptanceValueAsync(StopToken);
        }
        
        private Task InitializePaymentsAsync()
        {
            return _initializePaymentsCommand.ExecuteAsync(this);
        }

        private void InitializeVideoAds()
        {
            _videoAdsInitializer.Initialize();
        }

        private void InitializePlayChat()
        {
            _vipChatInitializer.Initialize();
        }

        /// <summary>
        /// Skipped entirely while the standalone tutorial is Running. Otherwise an update check
        /// starts with the Init trigger and nothing waits for it.
        /// </summary>
        private void CheckUpdates()
        {
            var standaloneTutorialRunning = _standaloneTutorialContext.State == StandaloneTutorialState.Running;

            if (standaloneTutorialRunning)
                return;

            _sessionUpdateService.FireAndForget(CheckUpdatesTriggerSource.Init);
        }

        /// <summary>
        /// Starts only when the AppSee settings enable it. It reads UserProfile.UserId, so the user
        /// profile must be loaded before this step.
        /// </summary>
        private void StartAppSeeTracking()
        {
            if (_appSeeSettings.Enabled)
                _appSee.StartTrackingAndRecording(_gameSession.UserProfile.UserId);
        }

        /// <summary>
        /// Only a running standalone tutorial gets its second-phase controller. That controller is
        /// added as a child and this step finishes when it does; in every other state the step
        /// finishes at once.
        /// </summary>
        private Task ContinueStandaloneTutorialAsync()
        {
            var needStart = _standaloneTutorialContext.State == StandaloneTutorialState.Running;

            if (!needStart)
                return Task.CompletedTask;

            return _createControllerCommand.CreateAndAddControllerAsync<StandaloneTutorialSecondPhaseController, StandaloneTutorialContext, Unit>(this, _standaloneTutorialContext);
        }

        private Task UpdateApplicationAsync()
        {
            return _updateApplicationCommand.ExecuteAsync(ViewContext, StopToken);
        }

        /// <summary>
        /// Whatever ExecuteAsync returns is discarded, so this step ends as soon as the preload has
        /// been started.
        /// </summary>
        private void PreloadApplicationUpdate()
        {
            _preloadApplicationUpdateCommand.ExecuteAsync(ViewContext, StopToken);
        }

        /// <summary>
        /// Tier multipliers are refreshed with this controller's ViewContext and StopToken.
        /// </summary>
        private Task CheckTierMultiplierAsync()
        {
            return _currencyMultiplierService.UpdateTierMultipliersAsync(ViewContext, StopToken);
        }

        private Task TournamentServiceAsync()
        {
            return _tournamentService.StartAsync();
        }

        /// <summary>
        /// Picks a loader from the facelift map type and retries until a load completes or the
        /// controller is no longer alive.
        /// </summary>
        private async Task LoadEssentialAssetsAsync()
        {
            Func<Task<LoadResult>> loadTask;

            // The World map uses the world loader, which honours StopToken. Every other map type
            // loads the bingo sections.
            if (_faceliftSettings.Map == FaceliftType.World)
            {
                loadTask = () => _worldLoader.LoadAsync(StopToken);
            }
            else
            {
                loadTask = () => _loader.LoadBingoSectionsAsync();
            }

            LoadResult loadResult;

            // Each failed attempt awaits its error popup before retrying. For example, a failure
            // with low disk space shows the low-space popup, and the next attempt starts only
            // after that popup closes. If the controller dies after a failure, the loop exits
            // without throwing even though nothing loaded.
            do {
                loadResult = await loadTask.Invoke();

                if (!loadResult.Completed)
                {
                    await ShowErrorPopupAsync(loadResult.Exception);
                }
            } while (!loadResult.Completed && IsControllerAlive);
        }

        /// <summary>
        /// This is async void and is never awaited. It does work only for the Classic map.
        /// </summary>
        private async void StartSlotSectionsLoading()
        {
            if (_faceliftSettings.Map == FaceliftType.Classic)
            {
                // With ConfigureAwait(false), the code after this await may run off the original
                // synchronization context.
                var loadResult = await _loader.LoadSlotSectionsAsync().ConfigureAwait(false);

                // A failed slot load is reported with code 15013 only while the controller is
                // alive.
                if (IsControllerAlive && !loadResult.Completed)
                {
                    _errorHandler.Handle(new ReportableError(15013, message: "Slot initial sections load failed", exception: loadResult.Exception));
                }
            }
        }

        /// <summary>
        /// Uses the same Bingo-step check as OnStart. The assets loaded belong to the city
        /// configured as the scripted round.
        /// </summary>
        private Task LoadTutorialCityAssetsAsync()
        {
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Bingo))
                return Task.CompletedTask;

            return _ftueLoader.LoadTutorialCityAssetsAsync(_ftueSettings.ScriptedRoundCityId, ViewContext, StopToken);
        }

        /// <summary>
        /// This is async void, so the step that calls it does not wait for the bonuses. The fetched
        /// result is discarded.
        /// </summary>
        private async void UpdateBonusesCount()
        {
            if (_bonusServiceSettings.IsEnabled)
            {
                await _bonusService.GetBonusesAsync(StopToken);
            }
        }

        /// <summary>
        /// When the facelift feature is inactive, the classic HUD is created; otherwise the
        /// facelift HUD is created.
        /// </summary>
        private Task<IOperationResult<ControllerBase>> CreateHudControllerAsync()
        {
            if (!_faceliftSettings.IsFeatureActive)
                return CreateClassicHudControllerAsync();
            
            return CreateFaceliftHudControllerAsync();
        }

        /// <summary>
        /// A completed creation parks the HUD in _createdDisposableObjects, so
        /// DisposeCreatedObjects can release it if it is never added.
        /// </summary>
        private async Task<IOperationResult<ControllerBase>> CreateClassicHudControllerAsync()
        {
            var tutorialContext = new HudController.Parameters(_standaloneTutorialContext);
            var controllerOperation = await _createControllerCommand.CreateControllerAsync<HudController, HudController.Parameters>(tutorialContext, viewContext: ViewContext, canvas: Canvas, token: StopToken);

            if (controllerOperation.IsCompleted)
                _createdDisposableObjects.Add(controllerOperation.Result);

            return controllerOperation;
        }

        /// <summary>
        /// Same as the classic path but creates FaceliftHudController. Both paths hand the
        /// standalone tutorial context to the HUD.
        /// </summary>
        private async Task<IOperationResult<ControllerBase>> CreateFaceliftHudControllerAsync()
        {
            var tutorialContext = new FaceliftHudController.Parameters(_standaloneTutorialContext);
            var controllerOperation = await _createControllerCommand.CreateControllerAsync<FaceliftHudController, FaceliftHudController.Parameters>(tutorialContext, viewContext: ViewContext, canvas: Canvas, token: StopToken);

            if (controllerOperation.IsCompleted)
                _createdDisposableObjects.Add(controllerOperation.Result);

            return controllerOperation;
        }

        /// <summary>
        /// Acts only on a completed creation while this controller is alive. It raises Finished and
        /// takes the HUD off the disposable list before the work is deferred.
        /// </summary>
        private void AddHudController(IOperationResult<ControllerBase> hudControllerOperation)
        {
            if (hudControllerOperation.IsCompleted && IsControllerAlive)
            {
                _partLoadingEventAggregator.Finished.Raise();
                _createdDisposableObjects.Remove(hudControllerOperation.Result);
                // The swap is deferred to the next frame, and liveness is checked again because
                // the controller may have died in between.
                _game.ExecuteOnNextFrame(() =>
                {
                    if (!IsControllerAlive)
                        return;

                    // Teardown runs in a fixed order: the tips controller is removed, the auth
                    // view is destroyed and cleared, the splash is hidden, a running tutorial is
                    // reported complete, and only then is the HUD added.
                    this.RemoveIfNotNull(_ftueTipsController);
                    Canvas.RemoveChild(_authScopeView, ComponentRemoveMode.Destroy);
                    _authScopeView = null;
                    _splash.Hide();

                    if (_standaloneTutorialContext.State == StandaloneTutorialState.Running)
                    {
                        DispatchBubblingEvent(StandaloneTutorialCompletedEvent.Default);
                    }

                    AddController(hudControllerOperation.Result);
                });
            }
        }

        /// <summary>
        /// Passes the creation result to AddHudController without any checks of its own.
        /// </summary>
        private void OnHudControllerCreated(IOperationResult<ControllerBase> operationResult)
        {
            AddHudController(operationResult);
        }

        /// <summary>
        /// The profile sync is canceled by StopToken.
        /// </summary>
        private Task SyncUserDataAsync()
        {
            return _syncUserProfileCommand.ExecuteAsync(StopToken);
        }

        /// <summary>
        /// Unsubscribes first, so only the first close request is acted on. It then logs the reason
        /// and its message.
        /// </summary>
        private async void OnCloseSessionRequested(Reason reason)
        {
            _sessionEventAggregator.CloseSession.Unsubscribe(OnCloseSessionRequested);
            Log.Info($"Close session. Reason: {reason.CloseSessionReason} - {reason.ReasonMessage}");

            // Every reason except Restart and GrandPerksLogout logs out first. If the controller
            // died during the logout, it is canceled instead of completed.
            if (reason.CloseSessionReason.NotIn(CloseSessionReason.Restart, CloseSessionReason.GrandPerksLogout))
            {
                await LogoutAsync();

                if (IsControllerDead)
                {
                    Cancel();
                    return;
                }
            }

            // A successful reason completes with its login data. Any other reason completes with
            // its error code and error message.
            if (reason.IsSuccessful)
            {
                Complete(new AuthScopeControllerResult(this, reason.CloseSessionReason, reason.LoginData));
            }
            else
            {
                Complete(new AuthScopeControllerResult(this,
                    reason.CloseSessionReason,
                    reason.ErrorCode,
                    reason.ErrorMessage));
            }
        }
        
        /// <summary>
        /// This is async void and is triggered by the link-account event. It can run several times
        /// while the controller is subscribed.
        /// </summary>
        private async void OnLinkAccount(LinkAccountData linkAccountData)
        {
            var result = await _linkAccountCommand.ExecuteAsync(linkAccountData, ViewContext, StopToken);

            // The LinkAccountEvent is dispatched down to children only when linking returned true
            // and the controller has not been stopped.
            if (!StopToken.IsCancellationRequested && result)
            {
                DispatchDivingEvent(new LinkAccountEvent());
            }
        }

        private Task LogoutAsync()
        {
            return _logoutCommand.LogoutAsync();
        }

        /// <summary>
        /// Low disk space gets a dedicated popup that ignores taps outside and uses
        /// CancellationToken.None, so stopping the controller does not cancel it. Every other
        /// failure shows the generic error popup with code 15001.
        /// </summary>
        private Task ShowErrorPopupAsync(Exception loadResultException)
        {
            if (loadResultException is RemoteResources.RemoteResourceLowDiskSpaceException)
                return _showPopupCommand.CreateAndShowPopupAsync<ILowSpaceErrorPopup, ErrorPopupResult>(this, showingBehavior: ShowingBehaviors.DefaultNoTapOutside, token: CancellationToken.None);
            
            return _showErrorPopupCommand.ExecuteAsync(15001, ViewContext, StopToken);
        }

        /// <summary>
        /// Reads UserProfile, so the profile must already be loaded.
        /// </summary>
        private void AppBoySend()
        {
            _appboyService.SetupUserData(new AppboyInfo(_gameSession.UserProfile));
        }

        /// <summary>
        /// PartAdded is raised at wrap time, not when the task runs. PartCompleted is raised after
        /// func completes without throwing. For example, wrapping three steps raises PartAdded
        /// three times at once, and each step that succeeds later raises one PartCompleted.
        /// </summary>
        private Func<Task> ResultWithTaskCompletedAction(Func<Task> func)
        {
            _partLoadingEventAggregator.PartAdded.Raise();

            return async () =>
            {
                await func();
                TaskCompleted();
            };
        }

        /// <summary>
        /// Generic form of the wrapper with the same event order. It also passes func's result
        /// through unchanged.
        /// </summary>
        public Func<Task<TResult>> ResultWithTaskCompletedAction<TResult>(Func<Task<TResult>> func)
        {
            _partLoadingEventAggregator.PartAdded.Raise();

            return async () =>
            {
                var result = await func();
                TaskCompleted();
                return result;
            };
        }

        /// <summary>
        /// Raising PartCompleted is the single point that reports a finished part.
        /// </summary>
        private void TaskCompleted()
        {
            _partLoadingEventAggregator.PartCompleted.Raise();
        }

        /// <summary>
        /// Only the Bingo tutorial step gets tips. They are placed in the view's TipsPlaceholder,
        /// so this must run while _authScopeView is still set.
        /// </summary>
        private async Task ShowTipsControllerAsync()
        {
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.Bingo))
            {
                return;
            }

            var operationResult = await _createControllerCommand.CreateControllerAsync<FtueTipsController>(viewContext: ViewContext, canvas: _authScopeView.TipsPlaceholder, token: StopToken);

            if (operationResult.IsCompleted)
            {
                // If the controller died while the tips were being created, the new controller is
                // disposed rather than adopted.
                if (IsControllerDead)
                {
                    operationResult.Result.Dispose();
                    return;
                }

                _ftueTipsController = operationResult.Result;
                AddController(_ftueTipsController);
            }
        }

        private Task VerifyIdentityAsync()
        {
            return _verifyIdentityCommand.ExecuteAsync(ViewContext, StopToken);
        }

        /// <summary>
        /// Runs synchronously and returns nothing to await.
        /// </summary>
        private void VerifyStaticData()
        {
            _staticDataVerifyCommand.Execute();
        }

        /// <summary>
        /// Only starts the polling service. Nothing stops it in these methods.
        /// </summary>
        private void StartResourceUpdatePollingService()
        {
            _remoteResourceUpdatePollingService.Start();
        }

        /// <summary>
        /// Disposes every HUD controller still parked in the list, then empties it so a second call
        /// does nothing.
        /// </summary>
        private void DisposeCreatedObjects()
        {
            foreach (var createdDisposableObject in _createdDisposableObjects)
            {
                createdDisposableObject.Dispose();
            }

            _createdDisposableObjects.Clear();
        }

        /// <summary>
        /// The extraction is not awaited. Its task is passed to AvoidUnobserved, and StopToken is
        /// handed to the command.
        /// </summary>
        private void ExtractDefaultResources()
        {
            _extractDefaultResourcesCommand.ExecuteAsync(StopToken).AvoidUnobserved();
        }
    }
}
