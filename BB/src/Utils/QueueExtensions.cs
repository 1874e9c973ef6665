/*
 * Dequeue helpers for Queue<T> that give default instead of throwing on an empty queue.
 */
using System.Collections.Generic;

namespace BB.Utils
{
    public static class QueueExtensions
    {
        public static bool TryDequeue<TResult>(this Queue<TResult> @this, out TResult result)
        {
            result = default;
            if (@this.Count > 0)
            {
                result = @this.Dequeue();
                return true;
            }

            return false;
        }

        public static TResult DequeueOrDefault<TResult>(this Queue<TResult> @this)
        {
            // For value types a queued default looks like an empty queue; TryDequeue tells them
            // apart.
            return @this.Count <= 0 ? default : @this.Dequeue();
        }
    }
}
