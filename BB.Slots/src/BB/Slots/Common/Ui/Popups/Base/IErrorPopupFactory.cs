/*
 * Shows an error popup for a message string and returns a Task.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Ui.Popups.Base
{
    public interface IErrorPopupFactory
    {
        Task ShowErrorPopupAsync(string message);
    }
}
