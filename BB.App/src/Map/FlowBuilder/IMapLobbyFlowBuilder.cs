/*
 * Exposes the flow builder for the map lobby, keyed by MapLobbyFlowContext and
 * MapLobbyFlowStepPriority.
 */
using BB.Flows;

namespace BB.App.Map.FlowBuilder
{
    public interface IMapLobbyFlowBuilder
    {
        IFlowBuilder<MapLobbyFlowContext, MapLobbyFlowStepPriority> MapFlowBuilder { get; }
    }
}
