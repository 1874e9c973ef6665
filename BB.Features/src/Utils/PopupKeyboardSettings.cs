
/*
 * Popup keyboard settings whose only setting reports that the Enter key is not handled.
 */
namespace BB.Features.Utils
{
    internal sealed class PopupKeyboardSettings : IPopupKeyboardSettings
    {
        public bool HandleEnterKey => false;
    }
}
