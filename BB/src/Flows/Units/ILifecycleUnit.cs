/*
 * A unit with three stages, start, play and finish. Each stage is an async method taking a token,
 * and each has an AsyncEvent named after it.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using AsyncEvent = Facebook.Common.AsyncEvent;

namespace BB.Flows.Units
{
    public interface ILifecycleUnit
    {
        AsyncEvent Started { get; }
        AsyncEvent Played { get; }
        AsyncEvent Finished { get; }

        Task StartAsync(CancellationToken token);
        Task PlayAsync(CancellationToken token);
        Task FinishAsync(CancellationToken token);
    }
}
