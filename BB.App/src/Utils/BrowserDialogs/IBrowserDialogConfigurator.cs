/*
 * Applies configuration to a given IBrowserDialog.
 */
using Browser.Ng.Dialogs;

namespace BB.App.Utils.BrowserDialogs
{
    public interface IBrowserDialogConfigurator
    {
        void Configure(IBrowserDialog dialog);
    }
}
