/*
 * Wires the wild reels animation module into the flow. It registers the apply and remove nodes
 * with their task sources, which bind them to GetNewDataNode's result. It also appends
 * WildReelsAnimationProcessor, whose output is the WildReelsAnimationData those nodes read. The
 * node priority config, not this class, decides where the nodes run.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Nodes;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Processors;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components
{
    #pragma warning disable CS1591
    internal class WildReelsAnimationModuleComponent : ModuleComponentBase
    {
        public WildReelsAnimationModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            RegisterNode<WildReelsAnimationApplyNode, EmptyNodeResult>(WildReelsAnimationApplyNode.TaskSource);
            RegisterNode<WildReelsAnimationRemoveNode, EmptyNodeResult>(WildReelsAnimationRemoveNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<WildReelsAnimationProcessor>();
        }
    }
    #pragma warning restore CS1591
}
