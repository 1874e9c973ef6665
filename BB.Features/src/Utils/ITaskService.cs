/*
 * Declares an awaitable delay of a given span that takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Utils
{
    public interface ITaskService
    {
        Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken);
    }
}
