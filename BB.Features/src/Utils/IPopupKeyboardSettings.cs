/*
 * Exposes one read-only flag telling whether popups handle the Enter key.
 */
namespace BB.Features.Utils
{
    public interface IPopupKeyboardSettings
    {
        bool HandleEnterKey { get; }
    }
}
