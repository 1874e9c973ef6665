/*
 * Wires the nudge feature into the reel flow by registering NudgeNode and appending
 * NudgeProcessor, which supplies the NudgeData that the node waits for.
 */
namespace BB.Slots.Common.Flow.Modules.Nudge.Components
{
	using Graph;
	using Common.Components;
	using Common.Processors;
	using Nodes;
	using Processors;
	using JetBrains.Annotations;

	[UsedImplicitly]
	internal class NudgeModuleComponent : ModuleComponentBase
	{
		public NudgeModuleComponent(
			IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{
		}

		protected override void RegisterFlow()
		{
			RegisterNode(NudgeNode.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<NudgeProcessor>();
		}
	}
}
