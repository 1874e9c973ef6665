/*
 * Creates and runs reel flow components for a parent controller. On initialize it opens a child
 * scope of the slot container. On first start it configures node priorities and registers every
 * flow node type into the slot container as IFlowNode. RunFlowAsync creates a ReelsFlowComponent
 * in the child scope, attaches it to the parent, waits for its result and detaches it. Disposal
 * closes the child scope.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.MonosyneExt;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using Ioc;

namespace BB.Slots.Common.Flow.Components
{
    internal class ReelsFlowFactoryComponent : FrameworkSlotComponentBase, IReelsFlowLauncher
    {
        private const string ScopeName = "ReelsFlow";

        private readonly IContainer _slotScope;
        private readonly IReelsFlowBuilder _flowBuilder;
        private readonly INodesPriorityConfig _priorityConfig;
        private readonly IReelsFlowRegistrator _flowRegistrator;
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Guards registration so a restart does not register the node types again.
        /// </summary>
        private bool _areNodesRegistered;

        private IContainer _flowScope;

        public ReelsFlowFactoryComponent(
            IContainer slotScope,
            IReelsFlowBuilder flowBuilder,
            INodesPriorityConfig priorityConfig,
            IReelsFlowRegistrator flowRegistrator,
            ICreateControllerCommand createControllerCommand)
        {
            _slotScope = slotScope;
            _flowBuilder = flowBuilder;
            _priorityConfig = priorityConfig;
            _flowRegistrator = flowRegistrator;
            _createControllerCommand = createControllerCommand;
        }

        public async Task RunFlowAsync(ControllerBase parent, IApparatus apparatus, CancellationToken token)
        {
            var parameters = new ReelsFlowParams
            {
                Apparatus = apparatus,
                Builder = _flowBuilder,
                Token = token
            };

            // Creation is cancelled when either the parent stops or the caller's token fires. The
            // linked source is disposed when the method returns.
            using var linkedSourceToken = CancellationTokenSource.CreateLinkedTokenSource(parent.StopToken, token);

            // This uses the child scope opened in OnInitialize, so RunFlowAsync relies on
            // initialization having run first.
            var flowComponentOperation = await _createControllerCommand
                .CreateControllerAsync<ReelsFlowComponent, ReelsFlowParams>(parameters, container: _flowScope,
                    cancellationToken: linkedSourceToken.Token);

            // If creation did not complete, nothing is attached and the method simply returns.
            if (flowComponentOperation.IsCompleted)
            {
                var component = flowComponentOperation.Result;

                parent.AddController(component);
                // ReelsFlowComponent completes this result once its flow finishes, unless it was
                // disposed first.
                await component.Result;

                // Removal is skipped once the parent has been stopped.
                if (!parent.StopToken.IsCancellationRequested)
                    parent.RemoveController(component, true);
            }
        }

        protected override void OnInitialize()
        {
            _flowScope = _slotScope.OpenScope(ScopeName);
        }

        protected override void OnStart()
        {
            if (!_areNodesRegistered)
            {
                _priorityConfig.ConfigureNodes();

                _slotScope.Update(b =>
                {
                    foreach (var item in _flowRegistrator.GetRegistrationTypes())
                        b.Register(item).As<IFlowNode>();
                }
                );

                _areNodesRegistered = true;
            }
        }

        protected override void OnDispose()
        {
            _flowScope.DisposeIfNotNull();
        }
    }
}
