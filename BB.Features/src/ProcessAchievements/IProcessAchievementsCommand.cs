/*
 * Runs achievement processing asynchronously in the context of a controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.ProcessAchievements
{
    public interface IProcessAchievementsCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
