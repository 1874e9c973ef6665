/*
 * Handles an inbox error code for a controller, and the view context is optional.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.GiftCenter {
    public interface IInboxErrorHandlerCommand {
        Task HandleAsync(ControllerBase controller, int errorCode, IViewContext viewContext = null);
    }
}
