/*
 * Defines two settings tabs and a context reporting whether settings must open and which tab comes
 * first, plus two void commands.
 */
namespace BB.App.Facelift.UserInterface.Options
{
    public enum FaceliftSettingsPopupTabs
    {
        General,
        Notifications
    }

    public interface IFaceliftOptionsContext
    {
        bool OpenSettingsRequired { get; }

        FaceliftSettingsPopupTabs InitialSettingsTab { get; }

        void OpenNotificationsSettings();

        void ResetSettingsShowingParameters();
    }
}
