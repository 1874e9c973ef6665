/*
 * Buys PvP tickets asynchronously from a controller; a token can cancel it.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Commands
{
    internal interface IPvpBuyTicketsCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
