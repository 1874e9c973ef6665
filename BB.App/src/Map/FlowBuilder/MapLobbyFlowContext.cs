/*
 * Context passed through map lobby flow steps; it holds the controller responsible for the flow.
 */
using BB.Controllers;

namespace BB.App.Map.FlowBuilder
{
    public class MapLobbyFlowContext
    {
        public readonly ControllerBase ResponsibleController;

        public MapLobbyFlowContext(ControllerBase responsibleController)
        {
            ResponsibleController = responsibleController;
        }
    }
}
