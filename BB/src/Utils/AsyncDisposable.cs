/*
 * Adapts a delegate to IAsyncDisposable: each DisposeAsync call invokes the factory again, so
 * disposing twice runs it twice. Empty returns an already completed task.
 */
using System;
using System.Threading.Tasks;

namespace BB.Utils
{
    public class AsyncDisposable : IAsyncDisposable
    {
        public static readonly AsyncDisposable Empty = new AsyncDisposable(() => Task.CompletedTask);

        private readonly Func<Task> _disposeTaskFactory;

        public AsyncDisposable(Func<Task> disposeTaskFactory)
        {
            _disposeTaskFactory = disposeTaskFactory;
        }

        public Task DisposeAsync()
        {
            return _disposeTaskFactory();
        }
    }
}
