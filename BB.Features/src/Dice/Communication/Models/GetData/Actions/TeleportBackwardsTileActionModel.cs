/*
 * Tile action of type TeleportBackwards that names a destination tile index rather than a step
 * count; the index is not checked against the board.
 */
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Actions
{
    public class TeleportBackwardsTileActionModel : TileActionModel
    {
        public readonly int DestinationTileIndex;
        
        public TeleportBackwardsTileActionModel(int destinationTileIndex) : base(TileActionType.TeleportBackwards)
        {
            this.DestinationTileIndex = destinationTileIndex;
        }
    }
}
