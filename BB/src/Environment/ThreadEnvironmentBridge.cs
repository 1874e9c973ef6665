/*
 * Adapts a Monosyne thread environment to the Core.Threading interface. Each property forwards to
 * the wrapped instance on every read.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Threading;

namespace BB.Environment
{
    public class ThreadEnvironmentBridge : Core.Threading.IThreadEnvironment
    {
        private readonly IThreadEnvironment _threadEnvironment;

        public ThreadEnvironmentBridge(IThreadEnvironment threadEnvironment)
        {
            _threadEnvironment = threadEnvironment;
        }

        public int ManagedThreadId => _threadEnvironment.ManagedThreadId;

        public SynchronizationContext SynchronizationContext => _threadEnvironment.SynchronizationContext;

        public TaskScheduler TaskScheduler => _threadEnvironment.TaskScheduler;
    }
}
