namespace BB.Features.Bsn.Nfc.Views
{
    /// <summary>
    /// Navigation buttons shared by the friends center popups.
    /// </summary>
    public interface INewFriendsCenterPopupNavigationComponent
    {
        /// <summary>
        /// The close button appears only when showCloseButton is true.
        /// </summary>
        void SetupNavigationButtons(bool showCloseButton);
    }
}
