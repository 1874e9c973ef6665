namespace Facebook.Common
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    ///     Asynchronous event, based off the code at
    /// <see href="http://blogs.msdn.com/b/pfxteam/archive/2012/06/15/async-await-and-event-based-asynchronous-programming.aspx" />.
    /// </summary>
    public class AsyncEvent
    {
        /// <summary>
        /// Starts with a no-op handler so the delegate is never null and Fire needs no null check;
        /// that handler is also awaited first.
        /// </summary>
        private Func<Task> _fired = () => { return Task.FromResult(Unit.Nothing); };

        /// <summary>
        ///     Raised with each handler awaited in turn.
        /// </summary>
        public event Func<Task> Fired
        {
            // Compare-and-swap loop: retries until no other thread swapped the delegate between
            // read and write, so concurrent subscribes are not lost.
            add
            {
                Func<Task> original;
                var current = _fired;
                do
                {
                    original = current;
                    var changed = (Func<Task>)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref _fired, changed, original);
                }
                while (current != original);
            }

            // Same lock-free loop as add; removing a handler that was never added leaves the list
            // unchanged.
            remove
            {
                Func<Task> original;
                var current = _fired;
                do
                {
                    original = current;
                    var changed = (Func<Task>)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref _fired, changed, original);
                }
                while (current != original);
            }
        }

        /// <summary>
        ///     Raises the event.
        ///     Handlers are executed one after another.
        ///     This method does not return until they're all complete.
        /// </summary>
        /// <returns>A task that represents the entire complete event.</returns>
        public async Task Fire()
        {
            // Snapshots the invocation list, so handlers added during Fire run only on the next
            // call.
            var fired = _fired.GetInvocationList().Cast<Func<Task>>();
            foreach (var func in fired)
            {
                // Awaits each handler before starting the next; a throwing handler stops the rest
                // and faults the returned task.
                await func.Invoke();
            }
        }
    }
    /// <summary>
    ///     Asynchronous event that hands each handler a value; handlers run one after another.
    /// </summary>
    public class AsyncEvent<T>
    {
        private Func<T, Task> _fired = _ => Task.FromResult(Unit.Nothing);

        public event Func<T, Task> Fired
        {
            add
            {
                Func<T, Task> original;
                var current = _fired;
                do
                {
                    original = current;
                    var changed = (Func<T, Task>)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref _fired, changed, original);
                }
                while (current != original);
            }

            remove
            {
                Func<T, Task> original;
                var current = _fired;
                do
                {
                    original = current;
                    var changed = (Func<T, Task>)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref _fired, changed, original);
                }
                while (current != original);
            }
        }

        public async Task Fire(T value)
        {
            var fired = _fired.GetInvocationList().Cast<Func<T, Task>>();
            foreach (var func in fired)
            {
                await func.Invoke(value);
            }
        }
    }
}
