/*
 * Base for async handlers. It stores the Priority that subjects order by, and forwards the untyped
 * HandleAsync to the typed one through a cast, which throws InvalidCastException for an argument
 * of another type.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.EventBus.Handlers
{
    internal abstract class AsyncEventHandler<T> : IAsyncEventHandler<T>
    {
        protected AsyncEventHandler(int priority)
        {
            Priority = priority;
        }
        
        public int Priority { get; }

        public abstract Task HandleAsync(T arg, CancellationToken token);

        public Task HandleAsync(object arg, CancellationToken token)
        {
            return HandleAsync((T) arg, token);
        }
    }
}
