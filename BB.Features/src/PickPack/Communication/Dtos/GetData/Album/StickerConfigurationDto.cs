/*
 * Sticker definition, whose id matches the id of the optional sticker progress entry.
 */
namespace BB.Features.PickPack.Communication.Dtos.GetData.Album
{
    internal class StickerConfigurationDto
    {
        public int id;
        public string name;
        public string description;
        public int rarity;
    }
}
