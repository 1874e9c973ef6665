/*
 * Adds and removes untyped async handlers, and notifies them with an object event under a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.EventBus.Handlers;

namespace BB.EventBus.Subjects
{
    public interface IAsyncEventSubject
    {
        void AddHandler(IAsyncEventHandler handler);
        void RemoveHandler(IAsyncEventHandler handler);

        Task NotifyAsync(object e, CancellationToken token);
    }
}
