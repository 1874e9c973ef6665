/*
 * Runs a two-step startup graph and completes with Unit.Nothing once it finishes. The first step
 * initializes the user agent and copies its parsed browser name and version into the ambient
 * context. The second step loads the dynamic config through the view context, and it starts only
 * after the first one. The graph is cancelled when the controller's stop token fires. A view
 * context node is attached to the canvas from OnStart to OnStop and disposed in OnDispose.
 */
using System;
using System.Threading.Tasks;
using BB.App.DynamicConfig;
using BB.App.EventStreaming;
using BB.Assets;
using BB.Controllers;
using BB.Environment;
using BB.Features.Infra;
using BB.Features.Resources.Remote;
using BB.Logging;
using BB.ScreenTracking;
using Core.Utils;
using Core.Utils.TasksGraph;
using DynamicConfig;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using XLog;

namespace BB.App.Load
{
    internal class ConfigurationController : ControllerWithResultBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ConfigurationController));

        private readonly IUserAgentProvider _userAgentProvider;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IDynamicConfigProvider _dynamicConfigProvider;
        private readonly Func<TasksGraphBuilder> _taskGraphBuilderFactory;
        private readonly AmbientContext _ambientContext;
        private readonly ITaskNodeExecutionObserver _taskNodeExecutionObserver;

        /// <summary>
        /// Created in OnInitialize, attached to the canvas between OnStart and OnStop, and disposed
        /// together with ViewContext in OnDispose.
        /// </summary>
        private ContainerNode _viewContextNode;

        public ConfigurationController(
            IUserAgentProvider userAgentProvider,
            ViewContextFactory viewContextFactory,
            IDynamicConfigProvider dynamicConfigProvider,
            Func<TasksGraphBuilder> taskGraphBuilderFactory,
            Func<string, ITaskNodeExecutionObserver> taskNodeExecutionObserverFactory,
            AmbientContext ambientContext)
        {
            _userAgentProvider = userAgentProvider;
            _viewContextFactory = viewContextFactory;
            _dynamicConfigProvider = dynamicConfigProvider;
            _taskGraphBuilderFactory = taskGraphBuilderFactory;
            _ambientContext = ambientContext;
            _taskNodeExecutionObserver = taskNodeExecutionObserverFactory(nameof(ConfigurationController));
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
        /// The node is attached before the graph runs, because the config load receives
        /// ViewContext. Complete is reached only if StartAsync returns without throwing.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_viewContextNode);

            await InitializeAsync();

            Complete(Unit.Nothing);
        }

        private async Task InitializeAsync()
        {
            var graph = CreateTasksGraphBuilder()
                .WithStartCancellation(StopToken)
                .WithLogger(Log)
                .Build()
                .InitializeWith(_taskNodeExecutionObserver);

            // Stopping the controller cancels the graph. The registration is disposed once
            // StartAsync ends, so a later stop no longer calls Cancel.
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

            builder.Node(InitializeUserAgentAsync)
                .Identity(nameof(InitializeUserAgentAsync));

            // DependsOn matches the Identity string exactly, so renaming InitializeUserAgentAsync
            // changes both sides together. This node's identity is "IDynamicConfig", not its
            // method name.
            builder.Node(LoadDynamicConfigAsync)
                .Identity("IDynamicConfig")
                .DependsOn(nameof(InitializeUserAgentAsync));

            return builder;
        }

        private Task<IDynamicConfig> LoadDynamicConfigAsync() =>
            _dynamicConfigProvider.GetAsync(ViewContext, StopToken);

        private async Task InitializeUserAgentAsync()
        {
            await _userAgentProvider.InitializeAsync();
            // If the controller died while the user agent was initializing, the ambient context is
            // left untouched.
            if (IsControllerDead)
            {
                return;
            }
            
            var userAgentParser = new UserAgentParser(_userAgentProvider.UserAgent);
            _ambientContext.SetBrowser(userAgentParser.Browser);
            _ambientContext.SetBrowserVersion(userAgentParser.BrowserVersion);
        }
    }
}
