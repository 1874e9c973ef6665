/*
 * Outcomes of the collection pass winning popup: UseNow, which is 0 and the enum's default value,
 * then UseLater and Collect.
 */
namespace BB.Features.CollectionPass.WinningPopup.Popup
{
    public enum CollectionPassWinningPopupResult
    {
        UseNow,
        UseLater,
        Collect
    }
}
