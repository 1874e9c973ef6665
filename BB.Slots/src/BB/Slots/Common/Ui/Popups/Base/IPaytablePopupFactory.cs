/*
 * Shows the paytable popup; it takes no arguments and returns a Task.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Ui.Popups.Base
{
    public interface IPaytablePopupFactory
    {
        Task ShowPaytablePopupAsync();
    }
}
