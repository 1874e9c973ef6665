/*
 * Read-only flags for the login view and for its separate mode popup.
 */
namespace BB.Features.Login
{
    public interface ILoginViewSettings
    {
        bool Enabled { get; }
        bool ModePopupEnabled { get; }
    }
}
