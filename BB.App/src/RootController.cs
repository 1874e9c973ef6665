/*
 * Runs the app from launch through repeated login sessions as the root controller. On start it
 * adds four canvas layers and runs an initialization task graph. That graph opens a "Configured"
 * container scope once, checks age, shows the first login, then opens an "Authenticated" scope and
 * waits for the authenticated controller to finish. After that a shorter login graph repeats while
 * the controller stays alive. Graph nodes are named after these methods, and each node's typed
 * dependencies, in declared order, become the method's arguments. _authScopeResult from one
 * session chooses the login screen for the next, and a RestartEvent completes the whole controller
 * with its restart mode.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BB.App.Composition;
using BB.App.Events;
using BB.App.Load;
using BB.App.Login;
using BB.App.Loading;
using BB.App.StandaloneTutorial;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.Commands;
using BB.Controllers;
using BB.Features.AgeGate;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Communication.Utils;
using BB.Features.Composition.Infra;
using BB.Features.DownloadingToaster;
using BB.Features.ErrorHandling;
using BB.Features.FeatureFlags;
using BB.Features.GameStates;
using BB.Features.Idfa;
using BB.Features.Idfa.Commands;
using BB.Features.Infra;
using BB.Features.LoadingMonitoring;
using BB.Features.LoadingMonitoring.Composition;
using BB.Features.LobbySounds;
using BB.Features.Monitoring;
using BB.Features.Resources.Loader;
using BB.Features.Restart;
using BB.Features.Session;
using BB.Features.Settings;
using BB.Features.Splash;
using BB.Features.Views.Generic;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Core.Utils.TasksGraph;
using EventStream;
using Ioc;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;
using DownloadingToasterSettings = BB.Features.DownloadingToaster.DownloadingToasterSettings;

namespace BB.App
{
	internal class RootController : ControllerWithResultBase<RestartMode>, IRootEventHandler
	{
		#region Fields

		private readonly AmbientContext _ambientContext;
		private readonly ApplicationSettings _applicationSettings;
		private readonly IControllerFactory _controllerFactory;
		private readonly ViewContextFactory _viewContextFactory;
		private readonly IContainer _rootContainer;
		private readonly ISplash _splash;
		private readonly IEventStream _eventStream;
		private readonly Func<DownloadingToasterSettings> _downloadingToasterSettingsFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IShowErrorPopupCommand _showErrorPopupCommand;

		private readonly Func<TasksGraphBuilder> _taskGraphBuilderFactory;
		private readonly IRootControllerInitializer[] _rootControllerInitializers;
		private readonly MonitoringEventAggregator _monitoringEventAggregator;
		private readonly ITaskNodeExecutionObserver _taskNodeExecutionObserver;
		private readonly RestartMode _restartMode;

		/// <summary>
		/// Child of _configurationScope opened per session in OpenAuthScopeAsync, then disposed and
		/// set back to null in CloseAuthScopeAsync, so it is null between sessions and must not be
		/// resolved from then.
		/// </summary>
		private IContainer _authScope;
		/// <summary>
		/// Opened once by StartInitAsync and kept for the controller's whole life; every later auth
		/// scope is opened from it.
		/// </summary>
		private IContainer _configurationScope;
		/// <summary>
		/// Layers created in OnInitialize and added in OnStart; _viewContextNode hosts ViewContext,
		/// the others host the main views, the standalone tutorial and the downloading toaster.
		/// </summary>
		private ContainerNode _viewContextNode;
		private ContainerNode _viewNode;
		private ContainerNode _downloadingToasterCanvas;

		/// <summary>
		/// Outcome of the last closed session, stored by CloseAuthScopeAsync and read by
		/// GetLoginParameters when the next login graph starts.
		/// </summary>
		private AuthScopeControllerResult _authScopeResult;
		private ControllerBase _standaloneTutorialController;
		private ContainerNode _standaloneTutorialCanvas;
		/// <summary>
		/// Resolved from the auth scope in OpenAuthScopeAsync and reused by UpdateAuthScopeAsync
		/// for the second collection pass on the same response.
		/// </summary>
		private IResponseDataCollector _responseDataCollector;

		private static readonly Logger Log = LogManager.Default.GetLogger("RootController");
		#endregion

		/// <summary>
		/// Raised for each event HandleEvent does not consume itself; the empty initial handler
		/// lets it be invoked without a null check.
		/// </summary>
		public event Action<IEvent> EventHandled = _ => { };

		public RootController(
			RootController.Parameters parameters,
			AmbientContext ambientContext,
			ApplicationSettings applicationSettings,
			IControllerFactory controllerFactory,
			ViewContextFactory viewContextFactory,
			IContainer rootContainer,
			ISplash splash,
			IEventStream eventStream,
			Func<DownloadingToasterSettings> downloadingToasterSettingsFactory,
			ICreateControllerCommand createControllerCommand,
			IShowErrorPopupCommand showErrorPopupCommand,
			Func<TasksGraphBuilder> taskGraphBuilderFactory,
			IRootControllerInitializer[] rootControllerInitializers,
			Func<string, ITaskNodeExecutionObserver> taskNodeExecutionObserverFactory,
			MonitoringEventAggregator monitoringEventAggregator)
		{
			_ambientContext = ambientContext;
			_applicationSettings = applicationSettings;
			_controllerFactory = controllerFactory;
			_viewContextFactory = viewContextFactory;
			_rootContainer = rootContainer;
			_splash = splash;
			_eventStream = eventStream;
			_downloadingToasterSettingsFactory = downloadingToasterSettingsFactory;
			_createControllerCommand = createControllerCommand;
			_showErrorPopupCommand = showErrorPopupCommand;
			_taskGraphBuilderFactory = taskGraphBuilderFactory;
			_rootControllerInitializers = rootControllerInitializers;
			// One observer, named after this class, tracks the nodes of every graph this
			// controller builds.
			_taskNodeExecutionObserver = taskNodeExecutionObserverFactory(nameof(RootController));
			_restartMode = parameters.RestartMode;
			_monitoringEventAggregator = monitoringEventAggregator;
		}

		/// <summary>
		/// Entry point for root events from outside; the event is dispatched through this
		/// controller's own handling chain.
		/// </summary>
		public void SendEvent(IEvent e)
		{
			DispatchDivingEvent(e);
		}

		protected override void OnInitialize()
		{
			// Each node gets an id built from the class and field name, such as
			// "RootController._viewNode".
			_viewNode = new ContainerNode(Canvas.Game) { Id = $"{nameof(RootController)}.{nameof(_viewNode)}" };
			_standaloneTutorialCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(RootController)}.{nameof(_standaloneTutorialCanvas)}" };
			_downloadingToasterCanvas = new ContainerNode(Canvas.Game) { Id = $"{nameof(RootController)}.{nameof(_downloadingToasterCanvas)}" };
			_viewContextNode = new ContainerNode(Canvas.Game) { Id = $"{nameof(RootController)}.{nameof(_viewContextNode)}" };
			ViewContext = _viewContextFactory(_viewContextNode, nameof(RootController));


			// Initializers run last, so ViewContext and all four nodes already exist when they
			// receive this controller.
			foreach (var rootControllerInitializer in _rootControllerInitializers)
				rootControllerInitializer.Initialize(this);
		}

		protected override void OnStart()
		{
			// Draw orders 1, 2, 3 and 10 fix the layer order; the view-context layer gets the
			// highest value and the main view layer the lowest.
			Canvas.AddChildWithDrawOrder(_viewNode, 1);
			Canvas.AddChildWithDrawOrder(_standaloneTutorialCanvas, 2);
			Canvas.AddChildWithDrawOrder(_downloadingToasterCanvas, 3);
			Canvas.AddChildWithDrawOrder(_viewContextNode, 10);


			// StartInitialization is async void, so OnStart returns right away while the graphs
			// keep running.
			StartInitialization();
		}

		protected override void OnStop()
		{
			// Only the view-context layer is detached here; the three ambient login flags are
			// cleared the same way CloseAuthScopeAsync clears them at the end of each session.
			Canvas.RemoveChild(_viewContextNode);

			_ambientContext.ClearLoginScreenVersion();
			_ambientContext.ClearIsAutoConnection();
			_ambientContext.ClearManualConnectionCase();
		}

		protected override void OnDispose()
		{
			ViewContext.Dispose();
			_viewContextNode.Dispose();

			// Either scope may be null: the auth scope after a closed session, the configuration
			// scope if the controller stopped before StartInitAsync ran.
			_authScope.DisposeIfNotNull();
			_configurationScope.DisposeIfNotNull();

			_splash.Hide();
		}

		/// <summary>
		/// Three events are consumed and return true: RestartEvent completes this controller with
		/// the event's mode, StandaloneTutorialCompletedEvent drops the tutorial, and
		/// HudControllerStartedEvent drops the loading view. Any other event is announced via
		/// EventHandled and then passed to the base.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case RestartEvent restartEvent:
					Complete(restartEvent.Mode);
					return true;
				case StandaloneTutorialCompletedEvent _:
					RemoveStandaloneTutorial();
					return true;
				case HudControllerStartedEvent _:
					RemoveLoading();
					return true;
				default:
					EventHandled(e);
					return base.HandleEvent(e);
			}
		}

		#region Callbacks

		private async void StartInitialization()
		{
			// The initialization graph runs once; the login loop starts only if the controller was
			// not ended during it, for example by an age-gate refusal or a restart.
			await RunTaskGraphAsync(CreateInitialTasksGraphBuilder, "Initialization");

			if (IsControllerAlive)
				await HandleLogoutAsync();
		}

		private async Task HandleLogoutAsync()
		{
			// Each pass is one session: login, run the authenticated controller, close the scope.
			// The loop ends once IsControllerAlive is false.
			while (IsControllerAlive)
				await RunTaskGraphAsync(CreateLoginTasksGraphBuilder, "Login");
		}

		private async Task RunTaskGraphAsync(Func<TasksGraphBuilder> graphBuilder, string identifier)
		{
			// The graph is built inside TaskUtils.Run, with start cancellation tied to StopToken
			// and this class's logger, and its nodes are tracked before the graph is wrapped for
			// running.
			var building = TaskUtils.Run(() =>
			{
				var taskNodes = graphBuilder()
					.WithStartCancellation(StopToken)
					.WithLogger(Log)
					.Build();
				_taskNodeExecutionObserver.Track(taskNodes);
				return new TasksGraph(taskNodes);
			});

			TasksGraph loadTasksGraph;
			try
			{
				loadTasksGraph = await building;
			}
			catch when (StopToken.IsCancellationRequested)
			{
				// Stopped while the graph was being built: the scopes it resolves from may already be disposed.
				return;
			}

			try
			{
				Log.Info(LogCategory.Application | LogCategory.Init, $"Start {identifier} Graph Tasks.");
				await loadTasksGraph.RunAllTasks();
				Log.Info(LogCategory.Application | LogCategory.Init, $"{identifier} Graph Tasks completed.");
			}
			catch (Exception exc)
			{
				// When stopping, failures are swallowed as expected cancellation. Otherwise every
				// other exception the graph gathered is logged and the caught one is rethrown
				// unchanged, so it is not logged twice here.
				if (!StopToken.IsCancellationRequested)
				{
					var innerExceptionOfTaskNode = loadTasksGraph.GetAggregateException().InnerExceptions.Where(e => e != exc);
					foreach (var innerException in innerExceptionOfTaskNode)
					Log.Error(LogCategory.Application | LogCategory.Init, "Graph exception occurred", innerException);

					throw;
				}
			}
		}

		/// <summary>
		/// Order: ConfigureAsync, then StartInitAsync. After that the toaster, age check and IDFA
		/// request run in parallel, and loading waits for the age check. The first login and static
		/// data load run in parallel after loading. Opening the auth scope fans out to sound,
		/// pre-auth controller, tutorial and IDFA report. The session waits for all of pre-auth,
		/// scope update and tutorial.
		/// </summary>
		private TasksGraphBuilder CreateInitialTasksGraphBuilder()
		{
			var taskGraph = _taskGraphBuilderFactory();

			taskGraph.Node(nameof(ConfigureAsync))
					 .Identity(nameof(ConfigureAsync))
					 .Result(ConfigureAsync);

			taskGraph.Node(nameof(StartInitAsync))
					 .Identity(nameof(StartInitAsync))
					 .DependsOn(nameof(ConfigureAsync))
					 .Result(StartInitAsync);

			taskGraph.Node(nameof(AddDownloadingToaster))
					 .Identity(nameof(AddDownloadingToaster))
					 .DependsOn(nameof(StartInitAsync))
					 .Result(AddDownloadingToaster);

			taskGraph.Node(nameof(CheckAgeAsync))
					 .Identity(nameof(CheckAgeAsync))
					 .DependsOn(nameof(StartInitAsync))
					 .Result(CheckAgeAsync);

			taskGraph.Node(nameof(StartLoadAndLoginPhase))
					 .Identity(nameof(StartLoadAndLoginPhase))
					 .DependsOn(nameof(CheckAgeAsync))
					 .DependsOn(nameof(StartInitAsync))
					 .Result(StartLoadAndLoginPhase);

			taskGraph.Node(nameof(AddLoadingAsync))
					 .Identity(nameof(AddLoadingAsync))
					 .DependsOn(nameof(StartLoadAndLoginPhase))
					 .Result(AddLoadingAsync);

			// Needs both the age-gate result, whose controller it replaces, and the initialization
			// result, whose preliminary authentication it reuses.
			taskGraph.Node(nameof(ShowFirstLoginAsync))
					 .Identity(nameof(ShowFirstLoginAsync))
					 .DependsOn(nameof(AddLoadingAsync))
					 .DependsOn<AgeGateResult>(nameof(CheckAgeAsync))
					 .DependsOn<InitializeControllerResult>(nameof(StartInitAsync))
					 .Result(ShowFirstLoginAsync);

			taskGraph.Node(nameof(LoadStaticDataAsync))
					 .Identity(nameof(LoadStaticDataAsync))
					 .DependsOn(nameof(AddLoadingAsync))
					 .DependsOn<InitializeControllerResult>(nameof(StartInitAsync))
					 .Result(LoadStaticDataAsync);

			taskGraph.Node(nameof(RequestIdfaStatusAsync))
					 .Identity(nameof(RequestIdfaStatusAsync))
					 .DependsOn(nameof(StartInitAsync))
					 .Result(RequestIdfaStatusAsync);

			taskGraph.Node(nameof(OpenAuthScopeAsync))
					 .Identity(nameof(OpenAuthScopeAsync))
					 .DependsOn<LoginControllerResult>(nameof(ShowFirstLoginAsync))
					 .Result(OpenAuthScopeAsync);

			taskGraph.Node(nameof(InitializeAppsFlyerAsync))
					 .Identity(nameof(InitializeAppsFlyerAsync))
					 .DependsOn(nameof(ShowFirstLoginAsync))
					 .Result(InitializeAppsFlyerAsync);

			taskGraph.Node(nameof(AddLobbySoundControllerAsync))
					 .Identity(nameof(AddLobbySoundControllerAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(AddLobbySoundControllerAsync);

			taskGraph.Node(nameof(CreatePreAuthScopeControllerAsync))
					 .Identity(nameof(CreatePreAuthScopeControllerAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(CreatePreAuthScopeControllerAsync);

			// Waits for the static data load as well as the opened scope, so the session and
			// feature flags are registered only after static data is in.
			taskGraph.Node(nameof(UpdateAuthScopeAsync))
					 .Identity(nameof(UpdateAuthScopeAsync))
					 .DependsOn<LoginControllerResult>(nameof(ShowFirstLoginAsync))
					 .DependsOn(nameof(LoadStaticDataAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(UpdateAuthScopeAsync);

			taskGraph.Node(nameof(AddStandaloneTutorialAsync))
					 .Identity(nameof(AddStandaloneTutorialAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(AddStandaloneTutorialAsync);

			taskGraph.Node(nameof(ReportIfIdfaStatusChangedAsync))
					 .Identity(nameof(ReportIfIdfaStatusChangedAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .DependsOn<(IdfaTrackingStatus oldStatus, IdfaTrackingStatus newStatus)>(nameof(RequestIdfaStatusAsync))
					 .Result(ReportIfIdfaStatusChangedAsync);

			// Only the tutorial context is passed along; the pre-auth and update nodes are
			// ordering-only, so the authenticated controller starts after both are done.
			taskGraph.Node(nameof(CreateAuthScopeControllerAsync))
					 .Identity(nameof(CreateAuthScopeControllerAsync))
					 .DependsOn<LoginControllerResult>(nameof(ShowFirstLoginAsync))
					 .DependsOn(nameof(CreatePreAuthScopeControllerAsync))
					 .DependsOn(nameof(UpdateAuthScopeAsync))
					 .DependsOn<StandaloneTutorialContext>(nameof(AddStandaloneTutorialAsync))
					 .Result(CreateAuthScopeControllerAsync);

			// Runs when the authenticated controller's result arrives, which ends the session; the
			// pre-auth controller passed here may be null.
			taskGraph.Node(nameof(CloseAuthScopeAsync))
					 .Identity(nameof(CloseAuthScopeAsync))
					 .DependsOn<AuthScopeControllerResult>(nameof(CreateAuthScopeControllerAsync))
					 .DependsOn<PreAuthScopeController>(nameof(CreatePreAuthScopeControllerAsync))
					 .Result(CloseAuthScopeAsync);

			return taskGraph;
		}

		/// <summary>
		/// Same session half as the initial graph, but LoginAsync supplies the login result after
		/// loading is shown. Configuration, age check, static data, AppsFlyer and IDFA steps are
		/// absent because _configurationScope already exists.
		/// </summary>
		private TasksGraphBuilder CreateLoginTasksGraphBuilder()
		{
			var taskGraph = _taskGraphBuilderFactory();

			taskGraph.Node(nameof(AddLoadingAsync))
					 .Identity(nameof(AddLoadingAsync))
					 .Result(AddLoadingAsync);

			taskGraph.Node(nameof(LoginAsync))
					 .Identity(nameof(LoginAsync))
					 .DependsOn(nameof(AddLoadingAsync))
					 .Result(LoginAsync);

			taskGraph.Node(nameof(OpenAuthScopeAsync))
					 .Identity(nameof(OpenAuthScopeAsync))
					 .DependsOn<LoginControllerResult>(nameof(LoginAsync))
					 .Result(OpenAuthScopeAsync);

			taskGraph.Node(nameof(AddLobbySoundControllerAsync))
					 .Identity(nameof(AddLobbySoundControllerAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(AddLobbySoundControllerAsync);

			taskGraph.Node(nameof(CreatePreAuthScopeControllerAsync))
					 .Identity(nameof(CreatePreAuthScopeControllerAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(CreatePreAuthScopeControllerAsync);

			taskGraph.Node(nameof(UpdateAuthScopeAsync))
					 .Identity(nameof(UpdateAuthScopeAsync))
					 .DependsOn<LoginControllerResult>(nameof(LoginAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(UpdateAuthScopeAsync);

			taskGraph.Node(nameof(AddStandaloneTutorialAsync))
					 .Identity(nameof(AddStandaloneTutorialAsync))
					 .DependsOn(nameof(OpenAuthScopeAsync))
					 .Result(AddStandaloneTutorialAsync);

			taskGraph.Node(nameof(CreateAuthScopeControllerAsync))
					 .Identity(nameof(CreateAuthScopeControllerAsync))
					 .DependsOn<LoginControllerResult>(nameof(LoginAsync))
					 .DependsOn(nameof(CreatePreAuthScopeControllerAsync))
					 .DependsOn(nameof(UpdateAuthScopeAsync))
					 .DependsOn<StandaloneTutorialContext>(nameof(AddStandaloneTutorialAsync))
					 .Result(CreateAuthScopeControllerAsync);

			taskGraph.Node(nameof(CloseAuthScopeAsync))
					 .Identity(nameof(CloseAuthScopeAsync))
					 .DependsOn<AuthScopeControllerResult>(nameof(CreateAuthScopeControllerAsync))
					 .DependsOn<PreAuthScopeController>(nameof(CreatePreAuthScopeControllerAsync))
					 .Result(CloseAuthScopeAsync);

			return taskGraph;
		}

		private Task ConfigureAsync()
		{
			// The start marker goes both to the monitoring aggregator and to the event stream,
			// with seconds since app start as a float; the stream send is not awaited.
			_monitoringEventAggregator.EventFired.Raise("INIT_START");
			_eventStream.SendImmediatelyAsync(GeneratedEvents.INIT_START((float)Time.SinceAppStart.TotalSeconds));

			// The node finishes only when the ConfigurationController completes its Unit result.
			return _createControllerCommand.CreateAndAddControllerAsync<ConfigurationController, Monosyne.Unit>(this, viewNode: _viewNode);
		}

		private async Task<InitializeControllerResult> StartInitAsync()
		{
			// Loading monitoring is configured on the root container before the "Configured" scope
			// is opened with the module resolved from that root.
			_rootContainer.Resolve<IConfigureLoadingMonitoringCommand>().Execute();

			var loadingMonitoringConfiguredModule = _rootContainer.Resolve<LoadingMonitoringConfiguredModule>();
			_configurationScope = _rootContainer.OpenScopeAndRegisterModules("Configured", builder =>
			{
				loadingMonitoringConfiguredModule.Load(builder);
			});

			// The root container is updated with the scope's error handlers, so services resolved
			// from the root get the same instances.
			_rootContainer.Update(builder =>
			{
				builder.RegisterInstance(_configurationScope.Resolve<ISilentErrorHandler>());
				builder.RegisterInstance(_configurationScope.Resolve<IErrorHandler>());
			});

			_configurationScope.Resolve<ILoadingMonitoringInitializer>().Initialize(TimeSpan.Zero);

			InitializeControllerParameters initializeParameters = new InitializeControllerParameters(LoginScreenMode.AsLastLoginMode);
			// InitializeController runs inside the configuration scope; its result feeds both the
			// first login and the static data load.
			InitializeControllerResult initializeResult = (await _createControllerCommand.CreateAndAddControllerAsync<InitializeController, InitializeControllerParameters, InitializeControllerResult>(this, initializeParameters, viewNode: _viewNode, scope: _configurationScope)).Result;
			return initializeResult;

		}

		private void AddDownloadingToaster()
		{
			// The settings factory is called on each run, and the toaster is added only when those
			// settings report it enabled.
			if (_downloadingToasterSettingsFactory().Enabled)
				_createControllerCommand.CreateAndAddController<DownloadingToasterController>(this, viewContext: ViewContext, viewNode: _downloadingToasterCanvas);
		}

		private async Task<AgeGateResult> CheckAgeAsync()
		{
			AgeGateController controller = await _controllerFactory.CreateEx<AgeGateController>()
				.WithContext(ViewContext)
				.WithCanvas(_viewNode)
				.BuildAsync();

			AddController(controller);

			AgeGateResult result = await controller.Result;

			// On refusal the controller is completed with KeepServices, but the result is still
			// returned; the age-gate controller stays added until ShowFirstLoginAsync swaps it
			// out.
			if (!result.AccessGranted)
				Complete(RestartMode.KeepServices);

			return result;
		}

		private async Task<PreAuthScopeController> CreatePreAuthScopeControllerAsync()
		{
			OperationResult<PreAuthScopeController> controllerOperationResult =
				await _createControllerCommand.CreateControllerAsync<PreAuthScopeController>(viewContext: ViewContext, scope: _authScope, stopToken: StopToken);

			// Returns null when no controller could be taken from the operation result under
			// StopToken; in that case nothing is added.
			if (!controllerOperationResult.TryGetResult(out PreAuthScopeController controller, StopToken))
				return null;

			AddController(controller);

			return controller;
		}

		private async Task<StandaloneTutorialContext> AddStandaloneTutorialAsync()
		{
			StandaloneTutorialContext context = _authScope.Resolve<IStandaloneTutorialContextFactory>().Create();

			IStandaloneFtueAssetsPreloader preloader = _authScope.Resolve<IStandaloneFtueAssetsPreloader>();
			// Tutorial state examples: Available with a successful preload and a first entry gives
			// "initial", and a later entry gives "terminated". Any other state, or a failed
			// preload, gives "disabled". The context is returned in every case because the
			// authenticated controller needs it.
			bool success = context.State == StandaloneTutorialState.Available;
			if (success)
				success = await preloader.LoadAsync();
			if (success)
			{
				_ambientContext.SetFtueTutorialState(context.IsFirstEntry ? "initial" : "terminated");

				OperationResult<StandaloneTutorialController> controllerOperationResult = await _createControllerCommand.CreateControllerAsync<StandaloneTutorialController, StandaloneTutorialContext>(context, viewContext: ViewContext,
					viewNode: _standaloneTutorialCanvas, scope: _authScope, stopToken: StopToken);
				// If creation does not complete, the state already set stays and no tutorial
				// controller or first phase is added.
				if (controllerOperationResult.IsCompleted)
				{
					_standaloneTutorialController = controllerOperationResult.Result;
					AddController(_standaloneTutorialController);

					await _createControllerCommand.CreateAndAddControllerAsync<StandaloneTutorialFirstPhaseController, StandaloneTutorialContext, Monosyne.Unit>(this, context, scope: _authScope, stopToken: StopToken);
				}
			}
			else
				_ambientContext.SetFtueTutorialState("disabled");

			return context;
		}

		private void RemoveStandaloneTutorial()
		{
			// Null check plus reset let this run twice, from the completion event and from
			// CloseAuthScopeAsync, without removing a controller twice.
			RemoveIfNotNull(_standaloneTutorialController);
			_standaloneTutorialController = null;
		}

		#region Loading & Login phase
		/// <summary>
		/// Set by AddLoadingAsync and cleared by RemoveLoading, either when the HUD controller
		/// starts or when the session closes.
		/// </summary>
		private ControllerBase _loadingViewController;

		private void StartLoadAndLoginPhase()
		{
			_monitoringEventAggregator.EventFired.Raise("LOAD_LOGIN_START");
			_eventStream.SendImmediatelyAsync(GeneratedEvents.LOAD_LOGIN_START((float)Time.SinceAppStart.TotalSeconds));
		}

		private async Task AddLoadingAsync()
		{
			// A controller finished after a stop is disposed rather than returned, so only a
			// completed result is kept and added.
			OperationResult<LoadingViewController> controllerOperationResult = await _createControllerCommand
				.CreateControllerAsync<LoadingViewController>(viewContext: ViewContext, viewNode: _viewNode, stopToken: StopToken)
				.ThenDisposeResultIfCancelledAsync(StopToken);

			if (controllerOperationResult.IsCompleted)
			{
				_loadingViewController = controllerOperationResult.Result;
				AddController(_loadingViewController);
			}
		}

		private void RemoveLoading()
		{
			RemoveIfNotNull(_loadingViewController);
			_loadingViewController = null;
		}

		private Task LoadStaticDataAsync(InitializeControllerResult initializeResult)
		{
			// Runs in the configuration scope with the initialization result's early static-data
			// update, and is cancelled with the controller.
			return _configurationScope.Resolve<ILoadStaticDataCommand>().ExecuteAsync(initializeResult.EarlyStaticDataUpdate, ViewContext, StopToken);
		}

		private Task OpenAuthScopeAsync(LoginControllerResult result)
		{
			AuthenticationResponse model;
			// Only the first account of the response is used, so the response is expected to hold
			// at least one. The response is captured as model for the scope registration lambda.
			AccountDto account = (model = result.Response).accounts[0];
			// The "Authenticated" scope holds a server session built from the whole response, an
			// authenticated session built from the first account, and the modules built from the
			// dynamic config and the loading monitoring processors.
			_authScope = _configurationScope.OpenScope("Authenticated", builder =>
			{
				builder.RegisterInstance(_configurationScope.Resolve<IServerSessionFactory>().Create(model));
				builder.RegisterInstance(_configurationScope.Resolve<IAuthenticatedSessionFactory>().Create(account));

				new AuthScopeOpenedModules(_configurationScope.Resolve<global::DynamicConfig.IDynamicConfig>(), _configurationScope.Resolve<ILoadingMonitoringProcessor[]>()).Modules.ForEach(m => m.Load(builder));
			});

			// The user id and login type are persisted as soon as the scope is open; the latter
			// feeds AsLastLoginMode on later logins.
			_applicationSettings.LastUserId.Value = account.game.user_id.ToString();
			_applicationSettings.LastSuccessfulLoginType.Value = account.oAuth.type.ToLoginMode();

			_responseDataCollector = _authScope.Resolve<IResponseDataCollector>();
			// The first collection pass uses only the default auth settings; UpdateAuthScopeAsync
			// repeats it with extra collection flags once the game session exists.
			return _responseDataCollector.CollectAsync(result.Response, ResponseDataCollectorSettings.AuthCollectorDefaultSettings, "auth/index");

		}

		private Task InitializeAppsFlyerAsync()
		{
			return _rootContainer.Resolve<IAppsFlyer>().InitializeAsync();
		}

		private async Task UpdateAuthScopeAsync(LoginControllerResult result)
		{
			_authScope.Update(builder =>
			{
				var gameSession = _authScope.Resolve<IGameSessionFactory>().CreateUser(result.Response);

				new AuthScopeUpdatedModules(_authScope.Resolve<global::DynamicConfig.IDynamicConfig>()).Modules.ForEach(m => m.Load(builder));
				// The session goes in after the modules: a request made meanwhile (the pre-auth scope's) collects its
				// rewards and boosts once the session resolves, and their collectors are in these modules.
				builder.RegisterInstance(gameSession);
			});

			// Feature flags come from the first account's client state and are processed only
			// after the update, once the updated modules are in the scope.
			_authScope.Resolve<IFeatureFlagsProcessor>().Process(result.Response.accounts[0].game.client_feature_state);

			// Same response and endpoint label as in OpenAuthScopeAsync, now also collecting the
			// free boost starter, whitelisted boosts and lucky wheel state.
			await _responseDataCollector.CollectAsync(result.Response,
				ResponseDataCollectorSettings.AuthCollectorDefaultSettings | ResponseDataCollectorSettings.CollectFreeBoostStarter | ResponseDataCollectorSettings.CollectWhitelistedBoosts | ResponseDataCollectorSettings.CollectLuckyWheelState,
				"auth/index");

			// The download of login resources is started, not awaited, so the node completes
			// without waiting for it.
			_authScope.Resolve<IDownloadLoginResourcesTask>().Start();
		}

		/// <summary>
		/// /==================================================================================================/
		///		Auth section, the user is allow to play		
		/// /==================================================================================================/
		/// </summary>
		private async Task<AuthScopeControllerResult> CreateAuthScopeControllerAsync(
			LoginControllerResult loginResult,
			StandaloneTutorialContext standaloneTutorialContext)
		{
			// The controller is built in the auth scope and replaces the login controller (if the
			// login result holds one) in one step. Awaiting its result keeps this node pending for
			// the whole session.
			var parameters = new AuthScopeController.Parameters(standaloneTutorialContext);
			AuthScopeController controller = await _controllerFactory.CreateEx<AuthScopeController, AuthScopeController.Parameters>(parameters, _authScope)
				.WithContext(ViewContext)
				.WithCanvas(_viewNode)
				.BuildAsync();
			RemoveAndAdd(loginResult.GetControllerOrDefault(), controller);

			return await controller.Result;
		}

		private async Task CloseAuthScopeAsync(AuthScopeControllerResult authScopeResult, PreAuthScopeController preAuthScopeController)
		{
			// Teardown order matters: controllers go first, then the game state is reset through a
			// manager resolved from the auth scope. The scope is disposed only after that, because
			// the reset still needs it.
			RemoveController(authScopeResult.Controller);
			RemoveController(preAuthScopeController);
			RemoveStandaloneTutorial();
			RemoveLobbySoundController();
			RemoveLoading();

			await SetNoneGameStateAsync();

			Log.Trace("Dispose Auth scope");
			_authScope.DisposeIfNotNull();
			_authScope = null;

			// A forced collection follows the scope disposal, and the splash is shown before any
			// error popup and the next login.
			GC.Collect();

			_splash.Show();

			if (authScopeResult.IsCompletedWithError)
				await HandleErrorAsync(authScopeResult.ErrorCode, authScopeResult.Message);

			_ambientContext.ClearLoginScreenVersion();
			_ambientContext.ClearIsAutoConnection();
			_ambientContext.ClearManualConnectionCase();

			// Stored last so the next login graph's GetLoginParameters sees this session's close
			// reason and login data.
			_authScopeResult = authScopeResult;

		}
		#endregion

		#region Controllers
		private async Task<LoginControllerResult> ShowFirstLoginAsync(
			AgeGateResult ageGate,
			InitializeControllerResult initializeResult)
		{
			// The restart mode received through Parameters is used only in this log line.
			Log.Info($"Add {nameof(LoginController)} while {nameof(RestartMode)}.{_restartMode}");
			LoginData loginData = LoginData.Create(LoginSource.ResetCases);
			// The first login always opens as the last login mode, with fresh reset-case login
			// data and the preliminary authentication from initialization.
			LoginControllerParameters parameters = new LoginControllerParameters(LoginScreenMode.AsLastLoginMode, loginData, initializeResult.PreliminaryAuthentication);

			LoginController controller = await _controllerFactory.CreateEx<LoginController, LoginControllerParameters>(parameters)
				.WithContext(ViewContext)
				.WithCanvas(_viewNode)
				.BuildAsync();

			RemoveAndAdd(ageGate.Controller, controller);

			return await controller.Result;
		}

		private async Task<LoginControllerResult> LoginAsync()
		{
			LoginControllerParameters loginParameters = GetLoginParameters();

			// Later logins add a fresh LoginController whose screen and data depend on how the
			// previous session closed.
			return (await _createControllerCommand.CreateAndAddControllerAsync<LoginController, LoginControllerParameters, LoginControllerResult>(this, loginParameters, viewNode: _viewNode)).Result;
		}

		private LoginControllerParameters GetLoginParameters()
		{
			LoginScreenMode loginScreen;
			LoginData loginData;
			// Mapping example: Social gives the social login page with the data the session
			// carried. Unknown gives the default page with fresh reset-case data and ignores the
			// carried data. Logout and Google both use the last login mode. Any other reason
			// throws NotSupportedException, which fails the login graph.
			switch (_authScopeResult.Result)
			{
				case CloseSessionReason.Unknown:
					loginScreen = LoginScreenMode.DefaultLoginPage;
					loginData = LoginData.Create(LoginSource.ResetCases);
					break;

				case CloseSessionReason.Social:
					loginScreen = LoginScreenMode.SocialLogin;
					loginData = _authScopeResult.LoginData;
					break;

				case CloseSessionReason.OneConnect:
					loginScreen = LoginScreenMode.OneConnectLogin;
					loginData = _authScopeResult.LoginData;
					break;

				case CloseSessionReason.Apple:
					loginScreen = LoginScreenMode.AppleLogin;
					loginData = _authScopeResult.LoginData;
					break;

				case CloseSessionReason.Logout:
					loginScreen = LoginScreenMode.AsLastLoginMode;
					loginData = _authScopeResult.LoginData;
					break;

				case CloseSessionReason.Google:
					loginScreen = LoginScreenMode.AsLastLoginMode;
					loginData = _authScopeResult.LoginData;
					break;

				default:
					throw new NotSupportedException($"{nameof(AuthScopeController)}.{nameof(_authScopeResult.Result)}: `{_authScopeResult.Result}`");
			}

			return new LoginControllerParameters(loginScreen, loginData);
		}

		private Task HandleErrorAsync(int errorCode, string message)
		{
			// Shown in ViewContext and cancelled with the controller; the final argument is passed
			// as null.
			return _showErrorPopupCommand.ExecuteAsync(errorCode, ViewContext, StopToken, message, null);
		}
		#endregion

		#region LobbySoundController

		private ControllerBase _lobbySoundController;

		private async Task AddLobbySoundControllerAsync()
		{
			// When the dynamic config flag is false nothing is created, so the field stays null
			// and RemoveLobbySoundController has nothing to remove.
			if (!_authScope.Resolve<global::DynamicConfig.IDynamicConfig>().Get<bool>("lobby:background_music_enabled"))
				return;

			// As with loading, a controller finished after a stop is disposed and only a completed
			// result is kept.
			OperationResult<LobbySoundsController> controllerOperationResult = await _createControllerCommand
				.CreateControllerAsync<LobbySoundsController>(viewContext: ViewContext, scope: _authScope, stopToken: StopToken)
				.ThenDisposeResultIfCancelledAsync(StopToken);


			if (controllerOperationResult.IsCompleted)
			{
				_lobbySoundController = controllerOperationResult.Result;
				AddController(_lobbySoundController);
			}
		}

		private void RemoveLobbySoundController()
		{
			RemoveIfNotNull(_lobbySoundController);
			_lobbySoundController = null;
		}
		#endregion

		#region GameState

		private Task SetNoneGameStateAsync()
		{
			// The manager comes from the auth scope, so this must run while that scope is still
			// open.
			IGameStateManager gameStateManager = _authScope.Resolve<IGameStateManager>();

			return gameStateManager.WaitAndSetCurrentStateAsync(GameState.None, StopToken);
		}
		#endregion

		#region Idfa
		private async Task<(IdfaTrackingStatus oldStatus, IdfaTrackingStatus newStatus)> RequestIdfaStatusAsync()
		{
			// Resolved from the configuration scope, so the dialog can appear before login. The
			// result is (Unspecified, Unspecified) when the permission request is off or the
			// dialog does not complete; otherwise it is the status before and after the dialog.
			IIdfaSettings settings = _configurationScope.Resolve<IIdfaSettings>();
			(IdfaTrackingStatus oldStatus, IdfaTrackingStatus newStatus) statuses = (IdfaTrackingStatus.Unspecified, IdfaTrackingStatus.Unspecified);
			if (settings.RequestTrackingPermission)
			{
				IIdfaTrackingFacade idfaTrackingFacade = _configurationScope.Resolve<IIdfaTrackingFacade>();

				IdfaTrackingStatus oldStatus = idfaTrackingFacade.GetCurrentStatus();

				OperationResult<IdfaTrackingStatus> operationResult = await idfaTrackingFacade.ShowRequestTrackingDialogAsync(StopToken);
				if (operationResult.IsCompleted)
					statuses = (oldStatus, operationResult.Result);
			}

			return statuses;
		}


		private Task ReportIfIdfaStatusChangedAsync((IdfaTrackingStatus oldStatus, IdfaTrackingStatus newStatus) statuses)
		{
			(IdfaTrackingStatus oldStatus, IdfaTrackingStatus newStatus) = statuses;
			// Example: (Unspecified, Unspecified) reports nothing, and so does an unchanged pair.
			// The node depends on the opened auth scope because UpdateIdfaStatus resolves its
			// command there.
			if (oldStatus != newStatus && newStatus != IdfaTrackingStatus.Unspecified)
				UpdateIdfaStatus(newStatus);

			// UpdateIdfaStatus is async void, so the node completes right away without waiting for
			// the report.
			return Task.CompletedTask;
		}

		private async void UpdateIdfaStatus(IdfaTrackingStatus status)
		{
			IUpdateIdfaStatusCommand updateIdfaStatusCommand = _authScope.Resolve<IUpdateIdfaStatusCommand>();

			await updateIdfaStatusCommand.ExecuteAsync(status, StopToken);
		}
		#endregion

		#endregion

		/// <summary>
		/// Carries the restart mode the controller was created with.
		/// </summary>
		public class Parameters
		{
			public readonly RestartMode RestartMode;

			public Parameters(RestartMode mode)
			{
				RestartMode = mode;
			}
		}
	}
}
