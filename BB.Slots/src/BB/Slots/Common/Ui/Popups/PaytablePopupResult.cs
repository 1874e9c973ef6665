/*
 * Mirrors PaylinesPopupResult: Close, or ToPaylines in place of ToPaytable.
 */
namespace BB.Slots.Common.Ui.Popups
{
    public enum PaytablePopupResult
    {
        Close,
        ToPaylines
    }
}
