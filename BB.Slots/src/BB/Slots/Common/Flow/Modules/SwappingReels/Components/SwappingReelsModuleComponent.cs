/*
 * Wires the swapping reels feature into the reels flow by registering its apply and remove nodes
 * and appending SwappingReelsProcessor to the processors registrator.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Processors;

namespace BB.Slots.Common.Flow.Modules.SwappingReels.Components
{
    internal class SwappingReelsModuleComponent : ModuleComponentBase
    {
        public SwappingReelsModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator) { }

        protected override void RegisterFlow()
        {
            RegisterNode<SwappingReelsApplyNode, EmptyNodeResult>(SwappingReelsApplyNode.TaskSource);
            // The remove node reverts the reel swap unless the apparatus info marks swapped reels
            // as persisted, so persisted swaps survive this step.
            RegisterNode<SwappingReelsRemoveNode, EmptyNodeResult>(SwappingReelsRemoveNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<SwappingReelsProcessor>();
        }
    }
}
