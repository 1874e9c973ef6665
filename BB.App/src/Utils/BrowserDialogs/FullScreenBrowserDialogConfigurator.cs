/*
 * Gives the dialog the whole area left by system panels, placed at the origin.
 */
using Browser.Ng.Dialogs;
using Browser.Ng.Models;

namespace BB.App.Utils.BrowserDialogs
{
    public class FullScreenBrowserDialogConfigurator : IBrowserDialogConfigurator
    {
        public void Configure(IBrowserDialog dialog)
        {
            dialog.Bounds = new Rectangle(0, 0, dialog.MaxSizeWithoutSystemPanels.Width, dialog.MaxSizeWithoutSystemPanels.Height);
        }
    }
}
