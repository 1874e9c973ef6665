/*
 * Exposes Task.Delay through ITaskService. The returned task is cancelled if the token is
 * cancelled before the delay elapses.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Utils
{
    internal class TaskService : ITaskService
    {
        public Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken)
        {
            return Task.Delay(delay, cancellationToken);
        }
    }
}
