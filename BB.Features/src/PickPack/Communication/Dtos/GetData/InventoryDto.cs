/*
 * Player points balance plus the album inventory state.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Album;

namespace BB.Features.PickPack.Communication.Dtos.GetData
{
    internal class InventoryDto
    {
        public int points;
        public AlbumInventoryDto album;
    }
}
