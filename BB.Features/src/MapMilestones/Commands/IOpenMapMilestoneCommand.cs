/*
 * Async command that opens a milestone by id on behalf of a controller.
 */
using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Commands
{
    public interface IOpenMapMilestoneCommand
    {
        Task ExecuteAsync(ControllerBase controller, int milestonesId);
    }
}
