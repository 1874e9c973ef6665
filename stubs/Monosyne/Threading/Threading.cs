// Stand-in for the Monosyne game engine: thread environments (where game and main thread code runs).
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Monosyne.Threading
{
    /// <summary>A thread the engine runs code on: its scheduler and synchronization context.</summary>
    public interface IThreadEnvironment
    {
        TaskScheduler TaskScheduler { get; }

        SynchronizationContext SynchronizationContext { get; }

        int ManagedThreadId { get; }
    }


    /// <summary>The environment of the thread that creates it.</summary>
    public class CurrentThreadEnvironment : IThreadEnvironment
    {
        public CurrentThreadEnvironment()
        {
            SynchronizationContext = SynchronizationContext.Current;
            TaskScheduler = SynchronizationContext == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
            ManagedThreadId = Environment.CurrentManagedThreadId;
        }


        public TaskScheduler TaskScheduler { get; }

        public SynchronizationContext SynchronizationContext { get; }

        public int ManagedThreadId { get; }
    }


    /// <summary>Awaiting it continues on the given environment.</summary>
    public readonly struct SwitchContext : INotifyCompletion
    {
        private readonly IThreadEnvironment _environment;


        private SwitchContext(IThreadEnvironment environment)
        {
            _environment = environment;
        }


        public bool IsCompleted => _environment?.SynchronizationContext == null || SynchronizationContext.Current == _environment.SynchronizationContext;

        public static SwitchContext To(IThreadEnvironment environment) => new SwitchContext(environment);

        public SwitchContext GetAwaiter() => this;

        public void GetResult()
        {
        }


        public void OnCompleted(Action continuation)
        {
            if (_environment?.SynchronizationContext == null)
            {
                continuation();
            }
            else
            {
                _environment.SynchronizationContext.Post(_ => continuation(), null);
            }
        }
    }


    public class ProxyStatus
    {
        public string Host { get; set; }

        public int Port { get; set; }
    }
}
