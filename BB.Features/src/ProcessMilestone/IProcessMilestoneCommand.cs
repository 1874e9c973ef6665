/*
 * Runs milestone processing asynchronously in the context of a controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.ProcessMilestone
{
    public interface IProcessMilestoneCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
