/*
 * Plugs the gifted-spins finishing step into the reels flow by registering that node's task
 * source. The module adds no spin-result processors, so RegisterProcessors does nothing.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;

namespace BB.Slots.Common.Flow.Modules.GiftedSpin.Components
{
	internal class GiftedSpinModuleComponent : ModuleComponentBase
	{
		public GiftedSpinModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{
		}

		protected override void RegisterFlow()
		{
			RegisterNode(FinishGiftedSpinsNode.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
		}
	}
}
