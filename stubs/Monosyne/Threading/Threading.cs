// Stand-in for the Monosyne game engine: thread environments (where game and main thread code runs).
using System;
using System.Collections.Generic;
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

        /// <summary>Runs the action on this environment's thread; the task completes when it has run.</summary>
        Task MarshalAsync(Action action);
    }


    /// <summary>The environment of the thread that creates it.</summary>
    public class CurrentThreadEnvironment : IThreadEnvironment
    {
        public CurrentThreadEnvironment()
        {
            SynchronizationContext = SynchronizationContext.Current;
            TaskScheduler = SynchronizationContext == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
            ManagedThreadId = global::System.Environment.CurrentManagedThreadId;
        }


        public TaskScheduler TaskScheduler { get; }

        public SynchronizationContext SynchronizationContext { get; }

        public int ManagedThreadId { get; }

        public Task MarshalAsync(Action action) => ContextMarshaller.MarshalAsync(this, action);
    }


    /// <summary>Awaiting it continues on the given environment.</summary>
    public readonly struct NextFrameAwaiter : INotifyCompletion
    {
        private readonly List<Action> _nextFramePass;


        public NextFrameAwaiter(List<Action> nextFramePass)
        {
            _nextFramePass = nextFramePass;
        }


        public bool IsCompleted => false;

        public NextFrameAwaiter GetAwaiter() => this;

        public void GetResult()
        {
        }

        public void OnCompleted(Action continuation) => _nextFramePass.Add(continuation);
    }


    public readonly struct SwitchContext : INotifyCompletion
    {
        private readonly IThreadEnvironment _environment;


        private SwitchContext(IThreadEnvironment environment)
        {
            _environment = environment;
        }


        public bool IsCompleted => _environment?.SynchronizationContext == null || SynchronizationContext.Current == _environment.SynchronizationContext;

        public static SwitchContext To(IThreadEnvironment environment) => new SwitchContext(environment);

        /// <summary>The form with the engine's flag (the map's section holder passes false); the stand-in ignores it.</summary>
        public static SwitchContext To(IThreadEnvironment environment, bool flag) => new SwitchContext(environment);

        /// <summary>Continues at the start of the next frame (through the game's next-frame actions).</summary>
        public static NextFrameAwaiter To(List<Action> nextFramePass) => new NextFrameAwaiter(nextFramePass);

        public SwitchContext GetAwaiter() => this;

        /// <summary>Awaiting the result continues at the start of the next frame.</summary>
        public static NextFrameAwaiter GetAwaiter(List<Action> nextFramePass) => new NextFrameAwaiter(nextFramePass);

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
}
