/*
 * Registers the personal progressive overlay feature with the flow: two nodes that place overlay
 * symbols on the reels and later remove them, and a processor that turns spin results into the
 * data both nodes read.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Processors;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Processors;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Components
{
    internal class ProgressiveOverlayModuleComponent : ModuleComponentBase
    {
        public ProgressiveOverlayModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) 
            : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            // Both nodes yield EmptyNodeResult; their TaskSource fields chain them after
            // GetNewDataNode and run them only when overlay data is present.
            RegisterNode<ProgressiveOverlayApplyNode, EmptyNodeResult>(ProgressiveOverlayApplyNode.TaskSource);
            RegisterNode<ProgressiveOverlayRemoveNode, EmptyNodeResult>(ProgressiveOverlayRemoveNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<ProgressiveOverlayProcessor>();
        }
    }
}
