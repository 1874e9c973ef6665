/*
 * Hands out request numbers 1, 2, 3 and so on. The interlocked increment keeps the numbers
 * distinct across threads.
 */
using System.Threading;

namespace BB.Features.Ruid
{
    internal class RequestsCounter : IRequestsCounter
    {
        private int _count;

        public int GetNext()
        {
            return Interlocked.Increment(ref _count);
        }
    }
}
