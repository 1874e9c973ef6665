/*
 * Async command run with a controller once the map has loaded.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Map
{
    public interface IPostMapLoadCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
