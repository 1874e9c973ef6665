/*
 * Plugs the transferring-symbols feature into the reels flow. RegisterFlow adds
 * TransferringSymbolsNode through its own TaskSource. RegisterProcessors appends
 * TransferringSymbolsProcessor, which builds the data that node waits for.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Nodes;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Processors;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Components
{
    internal class TransferringSymbolsModuleComponent : ModuleComponentBase
    {
        public TransferringSymbolsModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            RegisterNode<TransferringSymbolsNode, EmptyNodeResult>(TransferringSymbolsNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            processorsRegistrator.AppendProcessor<TransferringSymbolsProcessor>();
        }
    }
}
