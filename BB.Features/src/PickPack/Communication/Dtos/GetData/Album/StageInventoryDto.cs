/*
 * Player stage state, matched to the configuration by id, with sticker progress and a completion
 * status.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class StageInventoryDto
    {
        public int id;
        public StickerProgressDto[] stickers;
        public StageProgressDto progress;
    }
}
