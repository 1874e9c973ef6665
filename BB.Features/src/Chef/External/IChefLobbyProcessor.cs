/*
 * Runs chef lobby processing asynchronously for a given controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.External
{
    public interface IChefLobbyProcessor
    {
        Task ProcessAsync(ControllerBase controller);
    }
}
