/*
 * Issues increasing long ids from one process-wide counter. Interlocked makes this thread-safe,
 * and the first id is 1.
 */
using System.Threading;

namespace BB.Features.Communication.Rewards
{
    public static class RewardGuidGenerator
    {
        private static long _guidCounter;
    
        public static long Generate()
        {
            return Interlocked.Increment(ref _guidCounter);
        }
    }
}
