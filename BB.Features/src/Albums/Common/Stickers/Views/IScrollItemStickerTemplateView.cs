namespace BB.Features.Albums.Common.Stickers.Views
{
    /// <summary>
    /// A sticker as an item of the album's scrolling lists.
    /// </summary>
    public interface IScrollItemStickerTemplateView : IStickerTemplateView
    {
    }
}
