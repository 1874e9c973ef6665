/*
 * Shows the garden close confirmation popup and returns an OperationResult that wraps a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Popup.Garden.CloseConfirmationPopup
{
    internal interface IShowGardenCloseConfirmationPopupCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
