/*
 * Awaitable command that opens bingo points from a given controller.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.BingoPoints.Commands
{
    public interface IOpenBingoPointsCommand
    {
        Task ExecuteAsync(ControllerBase controllerBase);
    }
}
