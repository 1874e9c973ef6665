/*
 * Wires the super stack feature into the reels flow. It registers the apply and remove nodes with
 * the flow registrator and appends SuperStackProcessor, whose SuperStackData is what the apply
 * node's predicate looks for.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Processors;

namespace BB.Slots.Common.Flow.Modules.SuperStack.Components
{
    internal class SuperStackModuleComponent : ModuleComponentBase
    {
        public SuperStackModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator) { }

        protected override void RegisterFlow()
        {
            // Apply sets stacked reference symbols from the processor's data; remove clears every
            // symbol tagged with the stack modifier.
            RegisterNode<SuperStackApplyNode, EmptyNodeResult>(SuperStackApplyNode.TaskSource);
            RegisterNode<SuperStackRemoveNode, EmptyNodeResult>(SuperStackRemoveNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<SuperStackProcessor>();
        }
    }
}
