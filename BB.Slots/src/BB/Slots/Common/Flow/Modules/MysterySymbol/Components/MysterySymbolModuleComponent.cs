/*
 * Wires the mystery symbol feature into the reel flow. It registers the apply and remove nodes and
 * appends MysterySymbolProcessor, whose MysterySymbolData feeds the apply node.
 */
namespace BB.Slots.Common.Flow.Modules.MysterySymbol.Components
{
	using Graph;
	using Common.Components;
	using Common.Processors;
	using Nodes;
	using Processors;
	using JetBrains.Annotations;

	[UsedImplicitly]
	internal class MysterySymbolModuleComponent : ModuleComponentBase
	{
		public MysterySymbolModuleComponent(
			IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator)
			: base(flowRegistrator, processorsRegistrator)
		{

		}

		protected override void RegisterFlow()
		{
			RegisterNode(MysterySymbolApplyNode.TaskSource);
			RegisterNode(MysterySymbolRemoveNode.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<MysterySymbolProcessor>();
		}
	}
}
