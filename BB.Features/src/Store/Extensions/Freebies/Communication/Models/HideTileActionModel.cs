/*
 * Marker action telling the tile to hide after a collect. It carries no data.
 */
namespace BB.Features.Store.Extensions.Freebies.Communication.Models
{
    internal class HideTileActionModel : TileActionModel
    {
        // empty class
    }
}
