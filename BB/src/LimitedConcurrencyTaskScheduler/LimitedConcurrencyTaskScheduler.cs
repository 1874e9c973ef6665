/*
 * Holds one process-wide ConcurrentExclusiveSchedulerPair, built in the static constructor. Tasks
 * queued to ConcurrentScheduler may run together, while a task on ExclusiveScheduler runs with no
 * other task from the pair.
 */
using System.Threading.Tasks;

namespace BB.LimitedConcurrencyTaskScheduler
{
    internal static class LimitedConcurrencyTaskScheduler
    {
        public static TaskScheduler ConcurrentScheduler => _concurrentExclusiveSchedulerPair.ConcurrentScheduler;
        public static TaskScheduler ExclusiveScheduler => _concurrentExclusiveSchedulerPair.ExclusiveScheduler;

        private static ConcurrentExclusiveSchedulerPair _concurrentExclusiveSchedulerPair;

        static LimitedConcurrencyTaskScheduler()
        {
            _concurrentExclusiveSchedulerPair = new ConcurrentExclusiveSchedulerPair();
        }
    }
}
