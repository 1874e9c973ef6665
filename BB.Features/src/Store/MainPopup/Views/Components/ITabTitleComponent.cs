namespace BB.Features.Store.MainPopup.Views.Components
{
    /// <summary>
    /// Provide changing tab view
    /// </summary>
    public interface ITabTitleComponent
    {
        void ShowDefault();
        /// <summary>
        /// Shows the tab title with the extra percent passed in as a ready string.
        /// </summary>
        void ShowWithExtraPercent(string extraPercent);
    }
}
