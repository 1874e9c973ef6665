using System.Threading;
using System.Threading.Tasks;

namespace BB.Environment
{
    /// <summary>
    /// Snapshot of one thread's identity, context and scheduler, taken at creation.
    /// </summary>
    public class ThreadEnvironment : Core.Threading.IThreadEnvironment
    {
        private ThreadEnvironment(int managedThreadId, SynchronizationContext synchronizationContext, TaskScheduler taskScheduler)
        {
            ManagedThreadId = managedThreadId;
            SynchronizationContext = synchronizationContext;
            TaskScheduler = taskScheduler;
        }

        /// <summary>
        /// Must be called on the target thread; FromCurrentSynchronizationContext throws when that
        /// thread has no synchronization context.
        /// </summary>
        public static ThreadEnvironment CreateFromCurrentContext()
        {
            return new ThreadEnvironment(
                    System.Environment.CurrentManagedThreadId,
                    SynchronizationContext.Current,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// The managed thread id.
        /// </summary>
        public int ManagedThreadId { get; }

        /// <summary>
        /// The synchronization context on this thread.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; }

        /// <summary>
        /// The task scheduler that runs tasks on this thread's synchronization context.
        /// </summary>
        public TaskScheduler TaskScheduler { get; }
    }
}
