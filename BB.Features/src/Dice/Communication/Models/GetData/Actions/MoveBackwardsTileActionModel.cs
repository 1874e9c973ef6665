/*
 * Tile action of type MoveBackwards that carries a step count; neither the sign nor the range of
 * Steps is checked.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class MoveBackwardsTileActionModel : TileActionModel
    {
        public readonly int Steps;
        
        public MoveBackwardsTileActionModel(int steps) 
            :base(TileActionType.MoveBackwards)
        {
            this.Steps = steps;
        }
    }
}
