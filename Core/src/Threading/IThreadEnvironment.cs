/*
 * Describes a thread by its managed id, synchronization context and task scheduler, so that work
 * can be sent to it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Core.Threading
{
  public interface IThreadEnvironment
  {
    int ManagedThreadId { get; }
    SynchronizationContext SynchronizationContext { get; }
    TaskScheduler TaskScheduler { get; }
  }
}
