/*
 * Plugs the wild landing node into the flow. The node is registered with its own static task
 * source, and no flow processors are added.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Nodes;

namespace BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Components
{
    internal class PuppyLoveWildLandingModuleComponent : ModuleComponentBase
    {
        public PuppyLoveWildLandingModuleComponent(IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator)
            : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            // The node's TaskSource supplies the task to run and the condition for running it. It
            // yields an EmptyNodeResult.
            RegisterNode<PuppyLoveWildLandingNode, EmptyNodeResult>(PuppyLoveWildLandingNode.TaskSource);
        }

        /// <summary>
        /// Left empty, so this module adds no processors.
        /// </summary>
        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
        }
    }
}
