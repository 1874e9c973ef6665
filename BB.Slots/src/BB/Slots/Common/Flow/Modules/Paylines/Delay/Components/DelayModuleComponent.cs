/*
 * Adds the delay step to the reels flow by registering DelayNode through its task source; it
 * registers no data processors of its own.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;

namespace BB.Slots.Common.Flow.Modules.Paylines.Delay.Components
{
    internal class DelayModuleComponent: ModuleComponentBase
    {
        public DelayModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
        {
        }
        
        protected override void RegisterFlow()
        {
            RegisterNode<DelayNode, EmptyNodeResult>(DelayNode.TaskSource);
        }

        /// <summary>
        /// Left empty because the delay step only checks for payline data and reads none.
        /// </summary>
        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // do nothing
        }
    }
}
