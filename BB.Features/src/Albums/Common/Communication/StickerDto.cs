/*
 * Definition of one sticker: id, index, name and description texts, gift texts, rarity tier, and
 * whether it can be traded.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class StickerDto
    {
        public int sticker_id;
        public int index;
        public string name;
        public int rarity_tier;
        public string description;
        public string gift_title;
        public string gift_message;
        public bool is_tradable;
    }
}
