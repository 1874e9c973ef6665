/*
 * Runs the app's startup steps as a dependency graph under the controller's stop token, then
 * completes with a result that holds the preliminary authentication and the early static data
 * update. Either of those may be null when it was not started. ShowPopupIfDeprecatedAsync has no
 * dependencies, and most steps wait for it. Each platform service initializer becomes its own
 * node, and preliminary authentication waits for all of them. StartPreliminaryAuthentication
 * writes _preliminaryAuthentication, which StartEarlyStaticDataUpdate then reads, so the second
 * depends on the first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.AkamaiDiagnostics.Commands;
using BB.App.AkamaiDiagnostics.Common;
using BB.App.DynamicConfig;
using BB.App.EventStreaming;
using BB.App.Load.Models;
using BB.App.Login;
using BB.Assets;
using BB.Controllers;
using BB.Device;
using BB.Environment;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.ClientInitiateInstrumentation;
using BB.Features.Composition.Infra;
using BB.Features.DeviceTypeMetrics;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Infra;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote;
using BB.Features.Settings;
using BB.Features.StaticDataCache;
using BB.Logging;
using BB.ScreenTracking;
using Core.Utils;
using Core.Utils.TasksGraph;
using DynamicConfig;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
// ReSharper disable ArgumentsStyleNamedExpression

namespace BB.App.Load
{
    internal partial class InitializeController : ControllerWithResultBase<InitializeControllerResult>
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(InitializeController));

        /// <summary>
        /// Only LoginScreenMode.AsLastLoginMode lets StartPreliminaryAuthentication start
        /// authenticating.
        /// </summary>
        private readonly LoginScreenMode _loginScreenMode;
        private readonly IDownloadInitialResourcesTask _downloadInitialResourcesTask;
        private readonly IEventStreamService _eventStreamService;
        private readonly EventStream.IEventStream _eventStream;
        private readonly IExtraLogging _extraLogging;
        private readonly Func<IPushNotificationsTokenProvider> _pushNotificationsTokenProvider;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IRemoteResourceConfigurationCommand _remoteResourceConfigurationCommand;
        private readonly IClientInitiateInstrumentationApi _clientInitiateInstrumentationApi;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IDeviceInfo _deviceInfo;
        private readonly Func<IEnumerable<IErrorReporter>> _getErrorReportersFunc;
        /// <summary>
        /// Each entry becomes a graph node named by GetInitializerNodeName, so two instances of one
        /// type would get the same node name.
        /// </summary>
        private readonly IPlatformServiceInitializer[] _platformServiceInitializers;
        private readonly ITlsCertificateManager _tlsCertificateManager;
        private readonly LogRoomConfigurator _logRoomConfigurator;
        private readonly IScreenTracker _screenTracker;
        private readonly IShowUpdatePopupCommand _showUpdatePopupCommand;
        private readonly IGetRequirementsCommand _getRequirementsCommand;
        private readonly ILogAkamaiServerInfoCommand _logAkamaiServerInfoCommand;
        private readonly IAkamaiDiagnosticsSettings _akamaiDiagnosticsSettings;
        private readonly Func<StaticDataFacade> _staticDataFacadeFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly Func<AuthenticationFacade> _authenticationFacadeFactory;
        private readonly AmbientContext _ambientContext;
        private readonly Func<TasksGraphBuilder> _taskGraphBuilderFactory;
        private readonly ITaskNodeExecutionObserver _taskNodeExecutionObserver;
        private readonly ScreenManager _screenManager;
        private readonly IExternalAutoLoginProxy _externalAutoLoginProxy;
        private readonly DeviceTypeMetricsCachedSettings _metricsSettings;

        private ContainerNode _viewContextNode;
        /// <summary>
        /// Stays null unless StartPreliminaryAuthentication started authenticating. It is handed to
        /// the result as is.
        /// </summary>
        private PreliminaryAuthenticationData _preliminaryAuthentication;
        /// <summary>
        /// Stays null unless the config flag is on and preliminary authentication was started.
        /// </summary>
        private Task _earlyStaticDataUpdate;

        [UsedImplicitly]
        public InitializeController(
            InitializeControllerParameters parameters,
            IDynamicConfig dynamicConfig,
            // Tasks
            IDownloadInitialResourcesTask downloadInitialResourcesTask,
            IEventStreamService eventStreamService,
            EventStream.IEventStream eventStream,
            IExtraLogging extraLogging,
            Func<IPushNotificationsTokenProvider> pushNotificationsTokenProvider,
            IRootScopeInitializer[] rootScopeInitializers,
            ViewContextFactory viewContextFactory,
            IRemoteResourceConfigurationCommand remoteResourceConfigurationCommand,
            IClientInitiateInstrumentationApi clientInitiateInstrumentationApi,
            ApplicationSettings applicationSettings,
            IDeviceInfo deviceInfo,
            Func<IEnumerable<IErrorReporter>> getErrorReportersFunc,
            IPlatformServiceInitializer[] platformServiceInitializers,
            ITlsCertificateManager tlsCertificateManager,
            LogRoomConfigurator logRoomConfigurator,
            IScreenTracker screenTracker,
            IShowUpdatePopupCommand showUpdatePopupCommand,
            IGetRequirementsCommand getRequirementsCommand,
            ILogAkamaiServerInfoCommand logAkamaiServerInfoCommand,
            IAkamaiDiagnosticsSettings akamaiDiagnosticsSettings,
            Func<StaticDataFacade> staticDataFacadeFactory,
            IErrorHandler errorHandler,
            Func<AuthenticationFacade> authenticationFacadeFactory,
            AmbientContext ambientContext,
            Func<TasksGraphBuilder> taskGraphBuilderFactory,
            Func<string, ITaskNodeExecutionObserver> taskNodeExecutionObserverFactory,
            ScreenManager screenManager,
            IExternalAutoLoginProxy externalAutoLoginProxy,
            DeviceTypeMetricsCachedSettings metricsSettings)
        {
            _dynamicConfig = dynamicConfig;
            _downloadInitialResourcesTask = downloadInitialResourcesTask;
            _pushNotificationsTokenProvider = pushNotificationsTokenProvider;
            _viewContextFactory = viewContextFactory;
            _remoteResourceConfigurationCommand = remoteResourceConfigurationCommand;
            _clientInitiateInstrumentationApi = clientInitiateInstrumentationApi;
            _applicationSettings = applicationSettings;
            _deviceInfo = deviceInfo;
            _getErrorReportersFunc = getErrorReportersFunc;
            _platformServiceInitializers = platformServiceInitializers;
            _tlsCertificateManager = tlsCertificateManager;
            _logRoomConfigurator = logRoomConfigurator;
            _eventStreamService = eventStreamService;
            _eventStream = eventStream;
            _extraLogging = extraLogging;
            _screenTracker = screenTracker;
            _showUpdatePopupCommand = showUpdatePopupCommand;
            _getRequirementsCommand = getRequirementsCommand;
            _logAkamaiServerInfoCommand = logAkamaiServerInfoCommand;
            _akamaiDiagnosticsSettings = akamaiDiagnosticsSettings;
            _staticDataFacadeFactory = staticDataFacadeFactory;
            _errorHandler = errorHandler;
            _authenticationFacadeFactory = authenticationFacadeFactory;
            _ambientContext = ambientContext;
            _taskGraphBuilderFactory = taskGraphBuilderFactory;
            _screenManager = screenManager;
            _externalAutoLoginProxy = externalAutoLoginProxy;
            _metricsSettings = metricsSettings;
            _taskNodeExecutionObserver = taskNodeExecutionObserverFactory(nameof(InitializeController));
            _loginScreenMode = parameters.Mode;
        }

        protected override void OnInitialize()
        {
            _viewContextNode = new ContainerNode(Canvas.Game)
            {
                Id = "InitializeController.ViewContextNode"
            };
            
            ViewContext = _viewContextFactory(_viewContextNode, "InitializeController");
        }

        /// <summary>
        /// The node goes onto the canvas before the graph runs, because the update popup is shown
        /// through ViewContext. Complete runs only after StartAsync returns without throwing.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_viewContextNode);

            await InitializeAsync();

            Complete(new InitializeControllerResult(
                preliminaryAuthentication: _preliminaryAuthentication,
                earlyStaticDataUpdate: _earlyStaticDataUpdate));
        }

        private async Task InitializeAsync()
        {
            var graph = CreateTasksGraphBuilder()
                .WithStartCancellation(StopToken)
                .WithLogger(Log)
                .Build()
                .InitializeWith(_taskNodeExecutionObserver);

            // Stopping the controller cancels the running graph. The registration is disposed
            // after StartAsync, so later stops no longer reach the graph.
            await using (StopToken.RegisterWithDisposable(graph.Cancel))
            {
                await graph.StartAsync();
            }
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_viewContextNode);
        }

        protected override void OnDispose()
        {
            _viewContextNode.Dispose();
            ViewContext.Dispose();
        }

        [PublicAPI]
        private TasksGraphBuilder CreateTasksGraphBuilder()
        {
            var builder = _taskGraphBuilderFactory();

            // This node has no dependencies. Every node that depends on it starts only after the
            // update popup command's task completes.
            builder.Node(ShowPopupIfDeprecatedAsync)
                .Identity(nameof(ShowPopupIfDeprecatedAsync));

            builder.Node(InitRemoteResourceInstrumentation)
                .Identity(nameof(InitRemoteResourceInstrumentation));

            builder.Node(InitializePushNotificationTokenAsync)
                .Identity(nameof(InitializePushNotificationTokenAsync))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync));
            
            // The ForEach adds one DependsOn for each platform service initializer, using the same
            // name helper as the registration loop below, so the names line up. Authentication
            // therefore waits for the push token and for every platform service.
            builder.Node(StartPreliminaryAuthentication)
                .Identity(nameof(StartPreliminaryAuthentication))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync))
                .DependsOn(nameof(InitializePushNotificationTokenAsync))
                .ForEach(_platformServiceInitializers, (dependency, initializer) => dependency.DependsOn(GetInitializerNodeName(initializer)));

            // Must run after StartPreliminaryAuthentication, because it reads
            // _preliminaryAuthentication to decide whether to start.
            builder.Node(StartEarlyStaticDataUpdate)
                .Identity(nameof(StartEarlyStaticDataUpdate))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync))
                .DependsOn(nameof(StartPreliminaryAuthentication));

            // Remote resource configuration needs the "pending-update" source set first and the
            // version check passed.
            builder.Node(ConfigureRemoteResourceAsync)
                .Identity(nameof(ConfigureRemoteResourceAsync))
                .DependsOn(nameof(InitRemoteResourceInstrumentation))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync));

            builder.Node(OnInitializing)
                .Identity(nameof(OnInitializing))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync));

            builder.Node(ReportErrors)
                .Identity(nameof(ReportErrors))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync));

            builder.Node(LogAkamaiServerInfo)
                .Identity(nameof(LogAkamaiServerInfo))
                .DependsOn(nameof(ShowPopupIfDeprecatedAsync));

            // Depends on InitRemoteResourceInstrumentation, so the resource map source is already
            // set when the event stream is configured and flushed.
            builder.Node(InitEventStreaming)
                .Identity(nameof(InitEventStreaming))
                .DependsOn(nameof(InitRemoteResourceInstrumentation));

            // No dependencies, so config-driven services initialize in parallel with the version
            // check.
            builder.Node(InitializeServices)
                .Identity(nameof(InitializeServices));

            // The initial resource download starts only once remote resources are configured.
            builder.Node(StartInitialCheckpoint)
                .Identity(nameof(StartInitialCheckpoint))
                .DependsOn(nameof(ConfigureRemoteResourceAsync));

            builder.Node(SendClientInitiateInstrumentation)
                .Identity(nameof(SendClientInitiateInstrumentation))
                .DependsOn(nameof(InitializePushNotificationTokenAsync));

            builder.Node(InitDeviceTypeInstrumentation)
                .Identity(nameof(InitDeviceTypeInstrumentation));

            // Initializers are registered without dependencies of their own, so they can start as
            // soon as the graph starts.
            foreach (var initializer in _platformServiceInitializers)
            {
                string nodeName = GetInitializerNodeName(initializer);
                builder.Node(initializer.InitializeAsync)
                    .Identity(nodeName);
            }

            return builder;
        }

        private static string GetInitializerNodeName(IPlatformServiceInitializer initializer)
        {
            // For example, an AppLaunchDisplayService instance yields
            // "AppLaunchDisplayService.Initialize".
            return initializer.GetType().Name + ".Initialize";
        }

        private void OnInitializing()
        {
            _logRoomConfigurator.OnAppInitialized();
        }

        private void InitializeServices()
        {
            _tlsCertificateManager.InitializeFromConfig(_dynamicConfig);
            _logRoomConfigurator.OnAppConfigInitialized(_dynamicConfig);
            _screenTracker.InitializeFromConfig(_dynamicConfig);
            _extraLogging.Initialize(_dynamicConfig);
            _applicationSettings.AkamaiDiagnosticsEnabled.Value = _akamaiDiagnosticsSettings.IsEnabled;

            // A missing "temporary:screen_is_always_on" key makes TryGet fail, so the value
            // defaults to true.
            bool screenIsAlwaysOn = _dynamicConfig.TryGet<bool>("temporary:screen_is_always_on", out bool value)
                ? value
                : true;
            _screenManager.Initialize(screenIsAlwaysOn);
        }

        /// <summary>
        /// Starts authenticating with the last login mode while the rest of initialization runs;
        /// the login controller then takes the running task. Only the "as last login" screen with a
        /// known last mode starts it; a pending external auto-login status is read once.
        /// </summary>
        private void StartPreliminaryAuthentication()
        {
            LoginMode loginMode = _applicationSettings.LastLoginType.Value;
            if (_loginScreenMode != LoginScreenMode.AsLastLoginMode || loginMode == LoginMode.Invalid)
                return;

            bool autoConnected = _externalAutoLoginProxy.HasStatus ? _externalAutoLoginProxy.GetStatusAndClear() : true;
            LoginData loginData = LoginData.Create(LoginSource.ResetCases).WithAutoConnected(autoConnected);
            // The task is tied to the parent's stop token rather than this controller's, so
            // stopping this controller alone does not cancel it through that token.
            _preliminaryAuthentication = new PreliminaryAuthenticationData(
                _authenticationFacadeFactory().AuthenticateAsync(loginMode, loginData, Parent.StopToken), loginMode);
        }

        private void StartEarlyStaticDataUpdate()
        {
            // This tells only whether authentication was started, not whether it succeeded; the
            // task may still be running.
            bool userAuthenticated = _preliminaryAuthentication is not null;
            if (_dynamicConfig.Get<bool>("game:early_static_data_update_enabled") && userAuthenticated)
            {
                // Uses the parent's stop token, like the preliminary authentication task, so the
                // result can outlive this controller.
                _earlyStaticDataUpdate = _staticDataFacadeFactory().UpdateAsync(Parent.StopToken);
            }
        }

        /// <summary>
        /// As an async void method it returns at the first incomplete await, so the graph node
        /// finishes while reporters are still running. Reporters run one after another, in the
        /// order the function yields them.
        /// </summary>
        private async void ReportErrors()
        {
            foreach (IErrorReporter errorReporter in _getErrorReportersFunc())
            {
                await errorReporter.ReportFromCacheAsync();
            }
        }

        /// <summary>
        /// async void, so the node completes before the command's task finishes.
        /// </summary>
        private async void LogAkamaiServerInfo()
        {
            await _logAkamaiServerInfoCommand.ExecuteAsync();
        }

        private void InitEventStreaming()
        {
            _eventStreamService.Configure(_dynamicConfig);
            // Flush runs after Configure, so buffered events are flushed only once the service is
            // configured.
            _eventStream.Flush();
        }

        private Task InitializePushNotificationTokenAsync()
        {
            var initializer = _pushNotificationsTokenProvider();
            return initializer.InitializeAsync();
        }

        private void SendClientInitiateInstrumentation()
        {
            // The task is not awaited, and AvoidUnobserved is attached to it, so this node
            // completes at once.
            _clientInitiateInstrumentationApi.InstrumentateAsync(StopToken).AvoidUnobserved();
        }

        private async Task ConfigureRemoteResourceAsync()
        {
            // Wraps the configuration command in a "Remote resources configuration" profile and
            // awaits it. Nodes that depend on this one start only after the command finishes.
            using (StopwatchHelper.Profile("Remote resources configuration"))
            {
                await _remoteResourceConfigurationCommand.ExecuteAsync(ViewContext, StopToken);
            }
        }

        private void StartInitialCheckpoint()
        {
            _downloadInitialResourcesTask.Start();
        }

        private void InitRemoteResourceInstrumentation()
        {
            // Marks the resource map source as "pending-update". Event streaming and remote
            // resource configuration depend on this node, so both see the value.
            _ambientContext.SetResourceMapSource("pending-update");
        }

        private void InitDeviceTypeInstrumentation()
        {
            // The ambient device type is set only when a device score was calculated earlier.
            // Otherwise it is left unchanged.
            if (_applicationSettings.DeviceScoreCalculated.Value)
            {
                _ambientContext.SetDeviceType(MeasurementHelper.GetDeviceType(_applicationSettings.DeviceScore.Value, _metricsSettings));
            }
        }

        private async Task ShowPopupIfDeprecatedAsync()
        {
            var requirements = _getRequirementsCommand.Execute();

            if (requirements is not null)
            {
                // Version.Parse compares components as numbers, so a client of "1.9" against a
                // minimum of "1.10" counts as older, which a string comparison would not.
                // Malformed strings make Parse throw.
                var currentVersion = Version.Parse(_deviceInfo.ClientVersion);
                var minSupportedVersion = Version.Parse(requirements.MinSupportedVersion);

                if (currentVersion < minSupportedVersion)
                {
                    // Reports error 100502 before showing the popup. Awaiting the popup keeps
                    // every dependent node waiting until it completes.
                    _errorHandler.Handle(new ReportableError(100502, $"Client version '{_deviceInfo.ClientVersion}' is no longer supported."));
                    await _showUpdatePopupCommand.ExecuteAsync(ViewContext, StopToken, UpdatePopupType.UnsupportedVersion);
                }
            }
        }
    }

    /// <summary>
    /// Carries the login screen mode into InitializeController, which uses it to decide whether
    /// preliminary authentication starts.
    /// </summary>
    public class InitializeControllerParameters
    {
        public readonly LoginScreenMode Mode;

        public InitializeControllerParameters(LoginScreenMode mode) => Mode = mode;
    }
}
