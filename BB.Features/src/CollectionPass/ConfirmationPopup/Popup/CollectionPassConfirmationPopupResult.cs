/*
 * Outcomes of the collection pass confirmation popup; UseNow is 0, the enum's default value.
 */
namespace BB.Features.CollectionPass.ConfirmationPopup.Popup
{
    public enum CollectionPassConfirmationPopupResult
    {
        UseNow,
        Cancel
    }
}
