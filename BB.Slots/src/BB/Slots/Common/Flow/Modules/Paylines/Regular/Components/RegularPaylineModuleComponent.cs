/*
 * Registers the regular payline flow: the win node and the loop node, each through its own task
 * source, plus RegularPaylineProcessor, which builds RegularPaylineData from the spin result.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;

namespace BB.Slots.Common.Flow.Modules.Paylines.Regular.Components
{
    internal class RegularPaylineModuleComponent: ModuleComponentBase
    {
        public RegularPaylineModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            RegisterNode<RegularPaylineWinNode, EmptyNodeResult>(RegularPaylineWinNode.TaskSource);
            RegisterNode<RegularPaylineLoopNode, EmptyNodeResult>(RegularPaylineLoopNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Adds RegularPaylineProcessor, the producer of the RegularPaylineData checked by both
            // nodes above.
            processorsRegistrator.AppendProcessor<Processors.RegularPaylineProcessor>();
        }
    }
}
