/*
 * Gives the title and message text for a sticker-for-you notice, by sticker id.
 */
namespace BB.Features.Albums.Common.Layout.Text
{
    public interface IAlbumTextProvider
    {
        string GetStickerForYouTitle(int stickerId);

        string GetStickerForYouMessage(int stickerId);
    }
}
