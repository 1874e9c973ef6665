/*
 * Tile action of type TeleportForward that names a destination tile index rather than a step
 * count; the index is not checked against the board.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class TeleportForwardTileActionModel : TileActionModel
    {
        public readonly int DestinationTileIndex;
        
        public TeleportForwardTileActionModel(int destinationTileIndex) : base(TileActionType.TeleportForward)
        {
            this.DestinationTileIndex = destinationTileIndex;
        }
    }
}
