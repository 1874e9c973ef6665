/*
 * Awaitable delays in milliseconds, cancellable by token, optionally taking a frame pulse source
 * as well.
 */
using Monosyne;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Utils
{
    public interface IDelayService
    {
        Task WaitSafeAsync(float milliseconds, CancellationToken cancellationToken);
        Task WaitSafeAsync(float milliseconds, IFramePulse pulseSource, CancellationToken cancellationToken);
    }
}
