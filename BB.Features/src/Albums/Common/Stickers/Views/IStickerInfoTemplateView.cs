namespace BB.Features.Albums.Common.Stickers.Views
{
    /// <summary>
    /// A sticker shown in the sticker info.
    /// </summary>
    public interface IStickerInfoTemplateView : IStickerTemplateView
    {
    }
}
