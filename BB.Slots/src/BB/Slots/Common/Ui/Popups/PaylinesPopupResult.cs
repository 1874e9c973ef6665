/*
 * The two results are Close and ToPaytable; the paytable popup's result enum has ToPaylines, so
 * each popup can name the other.
 */
namespace BB.Slots.Common.Ui.Popups
{
    public enum PaylinesPopupResult
    {
        Close,
        ToPaytable
    }
}
