/*
 * Player album state, with per-stage inventory that is matched to the configuration by id.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class AlbumInventoryDto
    {
        public StageInventoryDto[] stages;
    }
}
