/*
 * Async event handler with a priority. The untyped method takes an object, and the generic
 * interface adds a typed overload for the event type T.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.EventBus.Handlers
{
    public interface IAsyncEventHandler
    {
        int Priority { get; }
        Task HandleAsync(object arg, CancellationToken token);
    }

    public interface IAsyncEventHandler<in T> : IAsyncEventHandler
    {
        Task HandleAsync(T arg, CancellationToken token);
    }
}
