/*
 * Declares the pass confirmation popup, which can be shown and hidden and resolves with UseNow or
 * Cancel. It can switch to duplicate text and disable its use button.
 */
using BB.Assets;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.CollectionPass.ConfirmationPopup.Popup
{
    public interface ICollectionPassConfirmationPopup : IContentViewWithResult<CollectionPassConfirmationPopupResult>,
        IShowablePopup,
        IHidablePopup
    {
        void SetDuplicateText();

        void DisableUseButton();
    }
}
