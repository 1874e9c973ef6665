/*
 * A base for slot components that build part of the reel flow. It seals the framework lifecycle
 * callbacks and forwards each one to a virtual hook. On initialize, RegisterFlow and then
 * RegisterProcessors run before InitializeModule, so a subclass's InitializeModule runs after its
 * nodes and processors have been added. The protected helpers pass node additions, replacements
 * and removals straight to the flow registrator given to the constructor.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Components
{
    using BB.Slots.Common.Flow.Graph;
    using BB.Slots.Common.Flow.Modules.Common.Processors;
    using BB.Slots.Common.Info;
    using System;

    internal abstract class ModuleComponentBase : FrameworkSlotComponentBase
    {
        private readonly IReelsFlowRegistrator _flowRegistrator;
        private readonly IFlowProcessorsRegistrator _processorsRegistrator;

        protected ModuleComponentBase(
            IReelsFlowRegistrator flowRegistrator, 
            IFlowProcessorsRegistrator processorsRegistrator)
        {
            _flowRegistrator = flowRegistrator;
            _processorsRegistrator = processorsRegistrator;
        }

        /// <summary>
        /// Sealed so subclasses cannot reorder these three steps; they override the hooks instead.
        /// </summary>
        sealed protected override void OnInitialize()
        {
            RegisterFlow();
            RegisterProcessors(_processorsRegistrator);
            InitializeModule();
        }

        protected virtual void InitializeModule()
        {
        }

        /// <summary>
        /// Start, stop and dispose only forward to their hooks and do nothing more.
        /// </summary>
        sealed protected override void OnStart()
        {
            StartModule();
        }

        protected virtual void StartModule()
        {
        }

        sealed protected override void OnStop()
        {
            StopModule();
        }

        protected virtual void StopModule()
        {
        }

        sealed protected override void OnDispose()
        {
            DisposeModule();
        }

        protected virtual void DisposeModule()
        {
        }

        protected void RegisterNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            _flowRegistrator.AddNode(taskSource);
        }

        /// <summary>
        /// Same as RegisterNode but registers the node as a final node of the flow.
        /// </summary>
        protected void RegisterFinalNode<TNode, TResult>(IFlowTaskSource<TNode, TResult> taskSource)
            where TNode : IFlowNode<TResult>
            where TResult : IFlowNodeResult
        {
            _flowRegistrator.AddFinalNode(taskSource);
        }

        /// <summary>
        /// The node being replaced is named only by its type parameter; the new node comes with its
        /// task source.
        /// </summary>
        protected void ReplaceNode<TOldNode, TNewNode, TNewResult>(IFlowTaskSource<TNewNode, TNewResult> taskSource)
            where TOldNode : IFlowNode
            where TNewNode : IFlowNode<TNewResult>
            where TNewResult : IFlowNodeResult
        {
            _flowRegistrator.ReplaceNode<TOldNode, TNewNode, TNewResult>(taskSource);
        }

        protected void UnregisterNode<TNode>()
            where TNode : IFlowNode
        {
            _flowRegistrator.RemoveNode<TNode>();
        }

        /// <summary>
        /// Non-generic form for when the node type is only known at run time.
        /// </summary>
        protected void UnregisterNode(Type nodeType)
        {
            _flowRegistrator.RemoveNode(nodeType);
        }

        protected abstract void RegisterFlow();

        protected abstract void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator);
    }
}
