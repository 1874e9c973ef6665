/*
 * Tile action of type MoveForward that carries a step count; neither the sign nor the range of
 * Steps is checked.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class MoveForwardTileActionModel : TileActionModel
    {
        public readonly int Steps;

        public MoveForwardTileActionModel(int steps) : base(TileActionType.MoveForward)
        {
            this.Steps = steps;
        }
    }
}
