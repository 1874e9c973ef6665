/*
 * Auto-login status: HasStatus asks whether one exists, and GetStatusAndClear returns it as a
 * bool.
 */
namespace BB.App.Login
{
    public interface IExternalAutoLoginProxy
    {
        bool HasStatus { get; }

        bool GetStatusAndClear();
    }
}
