/*
 * Awaitable, cancellable command that opens Blitzy Fortune from a given controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.BlitzyFortune.Commands
{
    internal interface IOpenBlitzyFortuneCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
