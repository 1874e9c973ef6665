/*
 * Wires the spin module into the flow graph by registering the start, stop and reward nodes, and
 * by appending the spin processor to the processor registrator.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Components
{
	using BB.Slots.Common.Flow.Graph;
	using BB.Slots.Common.Flow.Modules.Common.Components;
	using BB.Slots.Common.Flow.Modules.Common.Processors;
	using BB.Slots.Common.Flow.Modules.Spin.Nodes;
	using BB.Slots.Common.Flow.Modules.Spin.Processors;
	using Ioc;

	class SpinModuleComponent : ModuleComponentBase
	{
		/// <summary>
		/// The base constructor takes the flow registrator first, so the two arguments are passed
		/// in the reverse of this constructor's order.
		/// </summary>
		public SpinModuleComponent(IFlowProcessorsRegistrator processorsRegistrator, IReelsFlowRegistrator flowRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{
		}

		/// <summary>
		/// Registration order may set the order in which these nodes run.
		/// </summary>
		protected override void RegisterFlow()
		{
			RegisterNode<SpinStartNode, EmptyNodeResult>(SpinStartNode.TaskSource);
			RegisterNode<SpinStopNode, EmptyNodeResult>(SpinStopNode.TaskSource);
			RegisterNode<SpinRewardsNode, EmptyNodeResult>(SpinRewardsNode.TaskSource);
			RegisterNode<NoBigWinCollectionRewardsNode, EmptyNodeResult>(NoBigWinCollectionRewardsNode.TaskSource);
			RegisterNode<BigWinCollectionRewardsNode, EmptyNodeResult>(BigWinCollectionRewardsNode.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<SpinProcessor>();
		}
	}
}
