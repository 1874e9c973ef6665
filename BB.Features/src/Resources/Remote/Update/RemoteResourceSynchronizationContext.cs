/*
 * Coordinates resource updates with resource creation so that an update runs alone while any
 * number of creations may run together. A manual reset event is set while no update holds the
 * lock, and a countdown event tracks active creations and is set at zero. Each Begin call waits on
 * the other side's event, claims its own side, then checks the other side again. Every successful
 * Begin must be paired with its End, either called directly or through the IDisposable returned by
 * UpdateResources or CreateResources.
 */
using Core.Utils;
using System;
using System.Threading;
using BB.Utils;
using XLog;

namespace BB.Features.Resources.Remote.Update
{
    internal sealed class RemoteResourceSynchronizationContext : IRemoteResourceSynchronizationContext
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RemoteResourceSynchronizationContext));

        /// <summary>
        /// Starts set, meaning no update is in progress. Reset marks an update as holding the lock.
        /// </summary>
        private readonly ManualResetEventSlim _resourceUpdateEvent = new ManualResetEventSlim(initialState: true);

        /// <summary>
        /// Starts at zero active creations. AddCount and Signal bracket each creation.
        /// </summary>
        private readonly AutoCountdownEvent _resourceCreateCountdownEvent = new AutoCountdownEvent(0);

        private volatile bool _isDisposed;

        /// <summary>
        /// Returns false if the timeout passes before active creations drain. Timeout.Infinite
        /// waits without limit.
        /// </summary>
        public bool BeginUpdateResources(int timeoutMilliseconds = Timeout.Infinite)
        {
            Log.Trace("Acquiring resource update lock");

            ThrowIfDisposed();

            var locked = false;

            // The update waits for the creation count to reach zero. A creation can still start
            // between the wait and the Reset, so the count is checked again after the Reset and the
            // update backs off and waits again if one has.
            var start = System.Environment.TickCount;
            var remaining = timeoutMilliseconds;
            while (_resourceCreateCountdownEvent.Wait(remaining))
            {
                _resourceUpdateEvent.Reset();
                if (_resourceCreateCountdownEvent.IsSet)
                {
                    locked = true;
                    break;
                }

                // Setting the event again lets a creation that is mid-begin finish, so an update
                // and a creation cannot block each other forever.
                _resourceUpdateEvent.Set();
                if (timeoutMilliseconds != Timeout.Infinite)
                {
                    // The remaining time is the original budget minus elapsed ticks, and unchecked
                    // subtraction keeps the elapsed value correct if TickCount wraps. Example: a
                    // 1000 ms budget after 300 ms leaves 700; once more than 1000 ms have passed
                    // it clamps to 0, and the next Wait only polls.
                    remaining = Math.Max(0, timeoutMilliseconds - unchecked(System.Environment.TickCount - start));
                }
            }

            return locked;
        }

        public void EndUpdateResources()
        {
            Log.Trace("Releasing resource update lock");

            ThrowIfDisposed();

            EndUpdateResourcesInternal();
        }

        public bool BeginCreateResources(int timeoutMilliseconds = Timeout.Infinite)
        {
            Log.Trace("Acquiring resource create lock");

            ThrowIfDisposed();

            var locked = false;

            var start = System.Environment.TickCount;
            var remaining = timeoutMilliseconds;
            // Returns false if an update is still holding the lock when the timeout passes.
            while (_resourceUpdateEvent.Wait(remaining))
            {
                // Registering the creation is a separate step from the wait, so the event is checked
                // again after registering and the creation backs off if an update has started.
                _resourceCreateCountdownEvent.AddCount();
                if (_resourceUpdateEvent.IsSet)
                {
                    locked = true;
                    break;
                }

                // Withdrawing the count lets the update's wait for zero creations complete.
                _resourceCreateCountdownEvent.Signal();
                if (timeoutMilliseconds != Timeout.Infinite)
                {
                    remaining = Math.Max(0, timeoutMilliseconds - unchecked(System.Environment.TickCount - start));
                }
            }

            return locked;
        }

        public void EndCreateResources()
        {
            Log.Trace("Releasing resource create lock");

            ThrowIfDisposed();

            EndCreateResourcesInternal();
        }

        /// <summary>
        /// Throws OperationCanceledException on timeout instead of returning false. Disposing the
        /// returned object releases the lock; if the context is already disposed by then, it only
        /// logs a warning.
        /// </summary>
        public IDisposable UpdateResources(int timeoutMilliseconds = Timeout.Infinite)
        {
            if (!BeginUpdateResources(timeoutMilliseconds))
            {
                throw new OperationCanceledException();
            }

            return new Disposable(EndUpdateResourcesInternalIfNotDisposed);
        }

        public IDisposable CreateResources(int timeoutMilliseconds = Timeout.Infinite)
        {
            if (!BeginCreateResources(timeoutMilliseconds))
            {
                throw new OperationCanceledException();
            }

            return new Disposable(EndCreateResourcesInternalIfNotDisposed);
        }

        public void Dispose()
        {
            // A second Dispose throws ObjectDisposedException. Once the flag is set, direct End
            // calls throw, while ends that arrive through the returned IDisposable only log.
            ThrowIfDisposed();

            _resourceUpdateEvent.Dispose();
            _resourceCreateCountdownEvent.Dispose();

            _isDisposed = true;
        }

        private void EndUpdateResourcesInternalIfNotDisposed()
        {
            if (_isDisposed)
            {
                Log.Warn("Attempting to end resource update after the context has been disposed");
                return;
            }

            EndUpdateResourcesInternal();
        }

        private void EndCreateResourcesInternalIfNotDisposed()
        {
            if (_isDisposed)
            {
                Log.Warn("Attempting to end resource create after the context has been disposed");
                return;
            }

            EndCreateResourcesInternal();
        }

        private void EndUpdateResourcesInternal()
        {
            _resourceUpdateEvent.Set();

            Log.Trace("Resource update lock released");
        }

        private void EndCreateResourcesInternal()
        {
            _resourceCreateCountdownEvent.Signal();

            Log.Trace("Resource create lock released");
        }

        private void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(RemoteResourceSynchronizationContext));
            }
        }
    }
}
