namespace BB.Features.Albums.Common.CompletedItems.Views
{
    /// <summary>
    /// Popup shown when the whole album is completed.
    /// </summary>
    public interface IAlbumCompletePopup : IAlbumItemCompletePopup
    {
    }
}
