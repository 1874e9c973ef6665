/*
 * Wires bonus paylines into the reel flow. It registers the bonus win node and the bonus loop
 * node, and appends BonusPaylineProcessor to the processor chain.
 */
namespace BB.Slots.Common.Flow.Modules.Paylines.Bonus.Components
{
	using Graph;
	using Modules.Common.Components;
	using Modules.Common.Processors;
	using Nodes;
	using Processors;
	using JetBrains.Annotations;

	[UsedImplicitly]
	internal class BonusPaylineModuleComponent : ModuleComponentBase
	{
		public BonusPaylineModuleComponent(
			IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{
		}

		protected override void RegisterFlow()
		{
			RegisterNode(BonusPaylineWinNode.TaskSource);
			RegisterNode(BonusPaylineLoopNode.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<BonusPaylineProcessor>();
		}
	}
}
