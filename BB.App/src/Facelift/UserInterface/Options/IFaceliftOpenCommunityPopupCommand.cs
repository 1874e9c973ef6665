/*
 * Declares one awaitable ExecuteAsync on a ControllerBase and an IViewContext, without a
 * cancellation token.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Options
{
    internal interface IFaceliftOpenCommunityPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
