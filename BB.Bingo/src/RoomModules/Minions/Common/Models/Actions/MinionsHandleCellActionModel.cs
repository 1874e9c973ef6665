/*
 * Cell action used for both Collect and Daub. The inherited Type says which one, and CellModels
 * holds the creature-cell pairs.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    internal class MinionsHandleCellActionModel : MinionsActionModelBase
    {
        public readonly MinionsCreatureCellModel[] CellModels;

        public MinionsHandleCellActionModel(MinionsActionType type, MinionsCreatureCellModel[] cellModels) : base(
            type)
        {
            CellModels = cellModels;
        }
    }
}
