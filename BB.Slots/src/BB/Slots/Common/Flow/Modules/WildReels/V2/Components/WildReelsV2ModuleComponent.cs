/*
 * Plugs the V2 wild-reels module into the flow. It registers WildReelsV2Node through its
 * TaskSource as a node with an EmptyNodeResult. It also appends WildReelsV2Processor, which turns
 * spin results into the WildReelsV2Data that the node later reads.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Processors;

namespace BB.Slots.Common.Flow.Modules.WildReels.V2.Components
{
	internal class WildReelsV2ModuleComponent : ModuleComponentBase
	{
		public WildReelsV2ModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{
		}

		protected override void RegisterFlow()
		{
			// The node's inputs and run condition come from TaskSource, not from this call.
			RegisterNode<WildReelsV2Node, EmptyNodeResult>(WildReelsV2Node.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<WildReelsV2Processor>();
		}
	}
}
