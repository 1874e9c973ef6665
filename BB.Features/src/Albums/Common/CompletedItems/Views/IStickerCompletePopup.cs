namespace BB.Features.Albums.Common.CompletedItems.Views
{
    /// <summary>
    /// Popup shown when a sticker is completed.
    /// </summary>
    public interface IStickerCompletePopup : IAlbumItemCompletePopup
    {
    }
}
