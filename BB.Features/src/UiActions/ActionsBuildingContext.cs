/*
 * Holds one shared context used to build function-based UI actions.
 */
namespace BB.Features.UiActions
{
    public class ActionsBuildingContext
    {
        public readonly FuncActionsBuildingContext FuncActionsBuilding = new FuncActionsBuildingContext();
    }
}
