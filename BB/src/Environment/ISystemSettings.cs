/*
 * Opens the system pages for this application's settings and for updates.
 */
namespace BB.Environment
{
    public interface ISystemSettings
    {
        void OpenApplicationSettings();
        void OpenUpdateSettings();
    }
}
