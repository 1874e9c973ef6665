namespace BB.Features.Albums.Common.CompletedItems.Views
{
    /// <summary>
    /// Popup shown when a set is completed.
    /// </summary>
    public interface ISetCompletePopup : IAlbumItemCompletePopup
    {
    }
}
