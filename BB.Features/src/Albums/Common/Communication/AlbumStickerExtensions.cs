/*
 * Maps a wire sticker to a Sticker model with its id, new flag and amount; amount_for_crafting is
 * not copied.
 */
using BB.Features.Albums.Common.Models;
namespace BB.Features.Albums.Common.Communication
{
    public static class AlbumStickerExtensions
    {
        public static Sticker ToModel(this AlbumSticker sticker)
        {
            return new Sticker(
                sticker.sticker_id,
                sticker.is_new,
                sticker.amount
            );
        }
    }
}
