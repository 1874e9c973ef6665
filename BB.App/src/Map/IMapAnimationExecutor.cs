/*
 * Runs map animations for a given controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Map
{
    public interface IMapAnimationExecutor
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
