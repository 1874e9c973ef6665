/*
 * Action attached to a sticker: None, Request or Gift.
 */
namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    internal enum StickerAction
    {
        None,
        Request,
        Gift
    }
}
