/*
 * Registers the locked symbols module with the flow: three nodes, each tied to its own static
 * TaskSource and returning an empty result, plus the locked symbols processor. These are the nodes
 * that LockedSymbolsMachinesNodesPriorityConfig places in the idle, stopping and stopped phases.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Nodes;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Processors;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Components;

internal class LockedSymbolsModuleComponent : ModuleComponentBase
{
    public LockedSymbolsModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator) :
        base(flowRegistrator, processorsRegistrator)
    {
    }

    protected override void RegisterFlow()
    {
        // Each node type is paired with its own static TaskSource and the empty result type.
        RegisterNode<LockedSymbolsRecoveryNode, EmptyNodeResult>(LockedSymbolsRecoveryNode.TaskSource);
        RegisterNode<LockedSymbolsBeforeStopNode, EmptyNodeResult>(LockedSymbolsBeforeStopNode.TaskSource);
        RegisterNode<LockedSymbolsBeforePaylineNode, EmptyNodeResult>(LockedSymbolsBeforePaylineNode.TaskSource);
    }

    protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
    {
        processorsRegistrator.AppendProcessor<LockedSymbolsProcessor>();
    }
}
