/*
 * Level-up handler outcome; Default is the zero value, and ClosePopup asks the caller to close the
 * popup.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup.TierLevelUp
{
    internal enum TierLevelUpHandlerResult
    {
        Default,
        ClosePopup
    }
}
