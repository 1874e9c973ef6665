/*
 * Wires the expanding wild module into the reels flow through the registrars handed to the base
 * class. It registers ExpandingWildNode's task source as a flow node and adds
 * ExpandingWildProcessor to the shared processor list.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Processors;
using Monosyne.Components;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Components
{
    internal class ExpandingWildModuleComponent : ModuleComponentBase
    {
        #region -- Constructors --

        public ExpandingWildModuleComponent(
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator
        ) : base(flowRegistrator, processorsRegistrator)
        {
        }

        #endregion


        #region -- Implementation --

        protected override void RegisterFlow()
        {
            RegisterNode<ExpandingWildNode, EmptyNodeResult>(ExpandingWildNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // AppendProcessor places this processor after any registered earlier.
            processorsRegistrator.AppendProcessor<ExpandingWildProcessor>();
        }

        #endregion
    }
}
