/*
 * Holds a request to open the settings popup at a given tab: OpenNotificationsSettings sets the
 * flag and the Notifications tab, and ResetSettingsShowingParameters clears the flag and returns
 * the tab to General.
 */
using BB.Features.Facelift.UserInterface.Options;

namespace BB.App.Facelift.UserInterface.Options
{
    public class FaceliftOptionsContext : IFaceliftOptionsContext
    {
        public bool OpenSettingsRequired { get; private set; }
        public FaceliftSettingsPopupTabs InitialSettingsTab { get; private set; }

        public void OpenNotificationsSettings()
        {
            OpenSettingsRequired = true;
            InitialSettingsTab = FaceliftSettingsPopupTabs.Notifications;
        }
        
        public void ResetSettingsShowingParameters()
        {
            OpenSettingsRequired = false;
            InitialSettingsTab = FaceliftSettingsPopupTabs.General;
        }
    }
}
