/*
 * Runs Blitzy Fortune start-up from a controller as one awaitable, cancellable operation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.BlitzyFortune
{
    internal interface IBlitzyFortuneBootstrapper
    {
        Task RunAsync(ControllerBase controller, CancellationToken token);
    }
}
