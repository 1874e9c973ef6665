/*
 * Async command for the info screen; its view context is optional and defaults to null.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Commands
{
    public interface IOpenMapMilestoneInfoCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
    }
}
