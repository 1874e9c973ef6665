/*
 * Module component for the gelato paying scatter feature. RegisterFlow adds
 * GelatoPayingScatterNode to the flow through the node's TaskSource. RegisterProcessors is left
 * empty, so this module adds no processor data of its own.
 */
#nullable enable

using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.GelatoPayingScatter.Nodes;

namespace BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.GelatoPayingScatter.Components;

internal class GelatoPayingScatterModuleComponent : ModuleComponentBase
{
    public GelatoPayingScatterModuleComponent(IReelsFlowRegistrator flowRegistrator,
        IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
    {
    }

    protected override void RegisterFlow()
    {
        RegisterNode<GelatoPayingScatterNode, EmptyNodeResult>(GelatoPayingScatterNode.TaskSource);
    }

    protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
    {
    }
}
