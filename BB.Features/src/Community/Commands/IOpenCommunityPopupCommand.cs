/*
 * Declares a command that opens the community popup for a controller and view context, returning
 * an OperationResult of Unit.
 */
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Community.Commands
{
    public interface IOpenCommunityPopupCommand
    {
        Task<OperationResult<Monosyne.Unit>> ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
