/*
 * Creates one flow builder over MapLobbyFlowContext and MapLobbyFlowStepPriority at construction.
 * It passes it the lifecycle invoke command and exposes it through MapFlowBuilder for the
 * builder's whole lifetime.
 */
using BB.Flows;
using BB.Flows.Units;

namespace BB.App.Map.FlowBuilder
{
    public class MapLobbyFlowBuilder : IMapLobbyFlowBuilder
    {
        public MapLobbyFlowBuilder(ILifecycleUnitInvokeCommand lifecycleUnitInvokeCommand)
        {
            MapFlowBuilder =
                new FlowBuilder<MapLobbyFlowContext, MapLobbyFlowStepPriority>(lifecycleUnitInvokeCommand);
        }

        public IFlowBuilder<MapLobbyFlowContext, MapLobbyFlowStepPriority> MapFlowBuilder { get; }
    }
}
