/*
 * Builds a sticker content view by album id and sticker id; enabled defaults to true.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickerViewFactory
    {
        IContentView Create(int albumId, int stickerId, Size size, bool enabled = true);
    }
}
