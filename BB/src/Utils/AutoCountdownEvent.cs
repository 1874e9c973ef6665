/*
 * A countdown latch whose count may go below zero and be raised again. The wait handle is set once
 * the count reaches zero and reset when AddCount lifts it from zero or below back above zero, so
 * Wait blocks only while the count is positive. Count changes in AddCount and Signal use
 * interlocked operations, while Reset and Dispose write the fields directly.
 */
using System;
using System.Threading;

namespace BB.Utils
{
    public sealed class AutoCountdownEvent : IDisposable
    {
        private readonly ManualResetEventSlim _manualResetEvent;
        /// <summary>
        /// Goes negative when signals outnumber counts; CurrentCount reports such values as 0 and
        /// IsSet treats them as set.
        /// </summary>
        private volatile int             _currentCount;
        private volatile bool _isDisposed;

        public AutoCountdownEvent(int initialCount)
        {
            InitialCount = initialCount;
            _currentCount = initialCount;
            _manualResetEvent = new ManualResetEventSlim();
            // A zero initial count starts already set, so waiters pass at once.
            if (initialCount == 0)
            {
                _manualResetEvent.Set();
            }
        }

        public int CurrentCount => Math.Max(_currentCount, 0);

        public int InitialCount { get; private set; }

        public bool IsSet => _currentCount <= 0;

        public void AddCount()
        {
            AddCount(1);
        }

        public void AddCount(int count)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            ThrowIfDisposed();

            var spinWait = new SpinWait();
            while (true)
            {
                int current = _currentCount;
                // Overflow is checked before adding: with current 2,147,483,640 and count 10 the
                // sum would pass int.MaxValue, so it throws.
                if (current > int.MaxValue - count)
                {
                    throw new InvalidOperationException("Maximum count reached");
                }

                // If another thread changed the count between the read and the exchange, the
                // exchange fails and the loop spins and retries with the fresh value.
                if (Interlocked.CompareExchange(ref _currentCount, current + count, current) == current)
                {
                    // Only a move from at or below zero to above zero re-arms the wait handle; a
                    // count still at or below zero remains set.
                    if (current <= 0 && current + count > 0)
                    {
                        _manualResetEvent.Reset();
                    }
                    break;
                }
                spinWait.SpinOnce();
            }
        }

        public bool Signal()
        {
            ThrowIfDisposed();

            bool result = false;
            // Only the signal that lands exactly on zero sets the handle and returns true;
            // decrementing past zero returns false and leaves the handle unchanged.
            if (Interlocked.Decrement(ref _currentCount) == 0)
            {
                _manualResetEvent.Set();
                result = true;
            }

            return result;
        }

        public bool Signal(int count)
        {
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            ThrowIfDisposed();

            var spinWait = new SpinWait();
            int current;
            while (true)
            {
                current = _currentCount;
                if (Interlocked.CompareExchange(ref _currentCount, current - count, current) == current)
                {
                    break;
                }
                spinWait.SpinOnce();
            }

            bool result = false;
            // The handle is set when this call moved the count from positive to zero or below; the
            // result is true only for an exact landing on zero. Example: count 3, Signal(5) leaves
            // -2, sets the handle and returns false, while Signal(3) returns true.
            if (current > 0 && current <= count)
            {
                _manualResetEvent.Set();
                result = current == count;
            }

            return result;
        }

        public void Wait()
        {
            Wait(-1, CancellationToken.None);
        }

        public void Wait(CancellationToken cancellationToken)
        {
            Wait(-1, cancellationToken);
        }

        public bool Wait(TimeSpan timeout)
        {
            // Fractions of a millisecond are truncated; -1 means wait forever and values above
            // int.MaxValue are rejected.
            long totalMilliseconds = (long)timeout.TotalMilliseconds;
            if (totalMilliseconds < -1 || totalMilliseconds > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(timeout));
            }

            return WaitInternal((int)totalMilliseconds, CancellationToken.None);
        }

        public bool Wait(int millisecondsTimeout)
        {
            return Wait(millisecondsTimeout, CancellationToken.None);
        }

        public bool Wait(int millisecondsTimeout, CancellationToken cancellationToken)
        {
            if (millisecondsTimeout < -1)
            {
                throw new ArgumentOutOfRangeException(nameof(millisecondsTimeout));
            }
            return WaitInternal(millisecondsTimeout, cancellationToken);
        }

        public void Dispose()
        {
            // A second Dispose throws ObjectDisposedException instead of doing nothing.
            ThrowIfDisposed();
            _manualResetEvent.Dispose();
            _isDisposed = true;
        }

        public void Reset()
        {
            Reset(1);
        }

        public void Reset(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            ThrowIfDisposed();

            // InitialCount is replaced as well; Reset() means Reset(1), which leaves the event
            // unset.
            _currentCount = count;
            InitialCount = count;
            if (count == 0)
            {
                _manualResetEvent.Set();
            }
            else
            {
                _manualResetEvent.Reset();
            }
        }

        private bool WaitInternal(int millisecondsTimeout, CancellationToken cancellationToken)
        {
            ThrowIfDisposed();
            cancellationToken.ThrowIfCancellationRequested();

            // The count is checked first, so an already set event returns without touching the
            // handle.
            bool result = IsSet;
            if (!result)
            {
                result = _manualResetEvent.Wait(millisecondsTimeout, cancellationToken);
            }

            return result;
        }

        private void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(AutoCountdownEvent));
            }
        }
    }
}
