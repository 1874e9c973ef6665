/*
 * Async controller command for completed milestone objectives that returns no result value.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.MapMilestones
{
    public interface IDispatchMapMilestoneCompletedObjectiveCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
