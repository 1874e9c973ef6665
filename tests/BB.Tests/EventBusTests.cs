/*
 * Covers the application event bus, which is resolved from a container holding a test thread
 * environment. Three behaviours are checked: Raise reaches only currently subscribed handlers, and
 * RaiseAsync stays pending until async handlers finish. A ParallelAsyncEventSubject still notifies
 * every handler when handlers remove themselves during the notification. Handlers report through a
 * shared log list or a Done flag. AsyncHandler blocks on a TaskCompletionSource that the test
 * releases.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.ApplicationEventBus;
using BB.EventBus;
using BB.EventBus.Handlers;
using BB.EventBus.Subjects;
using Core.Threading;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Tests
{
    public class EventBusTests
    {
        private class Ping : IEventBusEvent
        {
        }

        private class Load : IEventBusAsyncEvent
        {
        }

        private class Handler : IEventHandler<Ping>
        {
            private readonly List<string> _log;
            private readonly string _name;

            public Handler(List<string> log, string name, int priority)
            {
                _log = log;
                _name = name;
                Priority = priority;
            }

            public int Priority { get; }

            public void Handle(Ping arg) => _log.Add(_name);

            /// <summary>
            /// The untyped overload casts, so anything other than a Ping throws
            /// InvalidCastException.
            /// </summary>
            public void Handle(object arg) => Handle((Ping)arg);
        }

        private class AsyncHandler : IAsyncEventHandler<Load>
        {
            /// <summary>
            /// HandleAsync waits on this until the test calls SetResult, which lets the test see
            /// RaiseAsync still pending.
            /// </summary>
            public readonly TaskCompletionSource<bool> Release = new TaskCompletionSource<bool>();

            public int Priority => 0;

            public bool Done { get; private set; }

            public async Task HandleAsync(Load arg, CancellationToken token)
            {
                await Release.Task;
                Done = true;
            }

            public Task HandleAsync(object arg, CancellationToken token) => HandleAsync((Load)arg, token);
        }

        private class OneShotHandler : IAsyncEventHandler<Load>
        {
            private readonly ParallelAsyncEventSubject<Load> _subject;

            public OneShotHandler(ParallelAsyncEventSubject<Load> subject)
            {
                _subject = subject;
            }

            public int Priority => 0;

            public bool Done { get; private set; }

            public Task HandleAsync(Load arg, CancellationToken token)
            {
                // Removes itself from the subject while NotifyAsync is still running; the last
                // test checks the other handler is notified anyway.
                _subject.RemoveHandler(this);
                Done = true;
                return Task.CompletedTask;
            }

            public Task HandleAsync(object arg, CancellationToken token) => HandleAsync((Load)arg, token);
        }

        /// <summary>
        /// The test thread is the bus's thread; posted work goes to the thread pool.
        /// </summary>
        private class TestThreadEnvironment : IThreadEnvironment
        {
            /// <summary>
            /// Captured when the instance is created; CreateBus runs on the test thread, so the bus
            /// treats the test thread as its own.
            /// </summary>
            public int ManagedThreadId { get; } = System.Environment.CurrentManagedThreadId;
            public SynchronizationContext SynchronizationContext { get; } = new SynchronizationContext();
            public TaskScheduler TaskScheduler => TaskScheduler.Default;
        }

        private static IApplicationEventBus CreateBus(IContainer container)
        {
            var builder = container.CreateBuilder();
            builder.RegisterInstance<IThreadEnvironment>(new TestThreadEnvironment());
            // SingleInstance makes every resolve of the interface return the same bus.
            builder.Register<IApplicationEventBus, ApplicationEventBus.ApplicationEventBus>().SingleInstance();
            builder.Build();
            return container.Resolve<IApplicationEventBus>();
        }

        [Fact]
        public void Raise_reaches_every_subscribed_handler_and_no_unsubscribed_one()
        {
            using (IContainer container = new AutofacContainer())
            {
                var bus = CreateBus(container);
                var log = new List<string>();
                var low = new Handler(log, "low", 1);
                var first = new Handler(log, "first", 5);
                var second = new Handler(log, "second", 5);
                var gone = new Handler(log, "gone", 9);
                bus.Subscribe(low);
                bus.Subscribe(first);
                bus.Subscribe(second);
                // Priorities 1, 5, 5 and 9: two handlers share a priority, and "gone" is
                // subscribed and then unsubscribed, so it must not log.
                bus.Subscribe(gone);
                bus.Unsubscribe(gone);

                bus.Raise(new Ping());

                // Sorted because the test checks which handlers ran, not their order;
                // alphabetically this gives first, low, second.
                log.Sort();
                Assert.Equal(new[] { "first", "low", "second" }, log);
            }
        }

        [Fact]
        public async Task RaiseAsync_completes_after_the_async_handlers()
        {
            using (IContainer container = new AutofacContainer())
            {
                var bus = CreateBus(container);
                var handler = new AsyncHandler();
                await bus.SubscribeAsync(handler, CancellationToken.None);

                var raised = bus.RaiseAsync(new Load(), CancellationToken.None);
                // Gives the handler time to run; raised should still be pending because Release
                // has not been set.
                await Task.Delay(50);
                Assert.False(raised.IsCompleted);

                handler.Release.SetResult(true);
                await raised;
                Assert.True(handler.Done);
            }
        }

        [Fact]
        public async Task Parallel_subject_notifies_every_handler_when_one_unsubscribes_itself_while_handling()
        {
            var subject = new ParallelAsyncEventSubject<Load>();
            var first = new OneShotHandler(subject);
            var second = new OneShotHandler(subject);
            subject.AddHandler(first);
            subject.AddHandler(second);

            // Both handlers remove themselves during this call; the asserts pass only if each
            // still received the event.
            await subject.NotifyAsync(new Load(), CancellationToken.None);

            Assert.True(first.Done);
            Assert.True(second.Done);
        }
    }
}
