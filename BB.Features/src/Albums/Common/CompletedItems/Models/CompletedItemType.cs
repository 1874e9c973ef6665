/*
 * Kinds of completed item; StickerFromChest is zero and therefore the default.
 */
namespace BB.Features.Albums.Common.CompletedItems.Models
{
    public enum CompletedItemType
    {
        StickerFromChest = 0,
        Sticker = 1,
        Set = 2,
        Album = 3
    }
}
