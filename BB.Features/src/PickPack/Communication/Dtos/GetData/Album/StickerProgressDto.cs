/*
 * Owned-sticker record. Its presence marks the sticker as owned in the converted model.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class StickerProgressDto
    {
        public int id;
        public int amount;
        public bool isNew;
    }
}
