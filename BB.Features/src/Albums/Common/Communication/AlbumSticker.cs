/*
 * One sticker record: id, owned amount, amount for crafting, and a new flag.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class AlbumSticker
    {
        public int sticker_id;
        public int amount;
        public int amount_for_crafting;
        public bool is_new;
    }
}
