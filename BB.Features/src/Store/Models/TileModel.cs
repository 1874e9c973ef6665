/*
 * Base data for every store tile: id, type and an optional position in its tile line. The position
 * stays null until StoreModelConverter sets it.
 */
using BB.Features.Store.Tiles.Basis;

namespace BB.Features.Store.Models
{
    public abstract class TileModel
    {
        public string Id;
        public int? PositionInTileLine;
        public TileType Type;
    }
}
