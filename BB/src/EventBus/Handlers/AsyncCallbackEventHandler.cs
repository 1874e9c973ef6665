/*
 * Adapts a delegate returning Task into an async handler with a priority. HandleAsync calls the
 * delegate with the event only, so the token is not passed on.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.EventBus.Handlers
{
    internal class AsyncCallbackEventHandler<T> : AsyncEventHandler<T>
    {
        private readonly System.Func<T, Task> _func;

        public AsyncCallbackEventHandler(System.Func<T, Task> func, int priority) : base(priority)
        {
            _func = func;
        }

        public override Task HandleAsync(T arg, CancellationToken token)
        {
            return _func(arg);
        }
    }
}
