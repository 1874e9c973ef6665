/*
 * Whether the sticker info popup lets the user scroll between stickers.
 */
namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    public enum StickerInfoPopupMode
    {
        Scrollable,

        Unsrcollable
    }
}
