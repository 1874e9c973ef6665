using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Events;
using Core.Http;
using Core.Utils;
using Xunit;

namespace Core.Tests
{
    public class EventsAndFlowTests
    {
        [Fact]
        public void Events_reach_subscribers_until_they_unsubscribe()
        {
            var seen = new List<int>();
            var source = new EventSource<int>();
            Action<int> handler = seen.Add;
            source.Subscribe(handler);
            source.Raise(1);
            source.Unsubscribe(handler);
            source.Raise(2);

            var history = new HistoricalEventSource<int>();
            history.Raise(10);
            history.Raise(11);
            history.SubscribeWithReplay(seen.Add);
            history.Raise(12);
            history.Clear();
            var late = new List<int>();
            history.SubscribeWithReplay(late.Add);

            Assert.Equal(new[] { 1, 10, 11, 12 }, seen);
            Assert.Empty(late);
        }

        [Fact]
        public void Disposables_run_once_and_together()
        {
            var log = new List<string>();
            var composite = new CompositeDisposable(new Disposable(() => log.Add("a")), new Disposable(() => log.Add("b")));
            composite.Dispose();
            composite.Dispose();
            composite.Add(new Disposable(() => log.Add("late")));
            Assert.Equal(new[] { "a", "b", "late" }, log);
        }

        [Fact]
        public async Task Waiting_for_an_event_gives_its_value_or_cancellation()
        {
            var source = new EventSource<string>();
            var wait = source.WaitSafeAsync(CancellationToken.None);
            source.Raise("go");
            var result = await wait;
            Assert.True(result.IsCompleted);
            Assert.Equal("go", result.Result);

            var cts = new CancellationTokenSource();
            var plain = new EventSource();
            var cancelled = plain.WaitSafeAsync(cts.Token);
            cts.Cancel();
            Assert.True((await cancelled).IsCancelled);

            var calls = 0;
            var subscription = new CancellationTokenSource();
            plain.SubscribeWithCancellation(() => calls++, subscription.Token);
            plain.Raise();
            subscription.Cancel();
            plain.Raise();
            Assert.Equal(1, calls);
        }

        [Fact]
        public async Task Flow_runs_steps_in_order_and_stops_when_cancelled()
        {
            var steps = new List<string>();
            await new Flow(CancellationToken.None, "test")
                .WithVoid(() => steps.Add("a"))
                .WithTask(async () => { await Task.Delay(1); steps.Add("b"); })
                .WithFlow(new Flow(CancellationToken.None).WithVoid(() => steps.Add("c")))
                .WithVoid(() => throw new FlowCanceledException("stop"))
                .WithVoid(() => steps.Add("never"))
                .Run();
            Assert.Equal(new[] { "a", "b", "c" }, steps);

            var cts = new CancellationTokenSource();
            await new Flow(cts.Token)
                .WithVoid(() => cts.Cancel())
                .WithVoid(() => steps.Add("after cancel"))
                .Run();
            Assert.Equal(3, steps.Count);

            await Assert.ThrowsAsync<InvalidOperationException>(() =>
                new Flow(CancellationToken.None).WithVoid(() => throw new InvalidOperationException()).Run());
        }

        [Fact]
        public async Task Background_operations_report_completion_or_cancellation()
        {
            var completed = await AsyncOps.TryOnBackgroundThread(() => 42, CancellationToken.None);
            Assert.True(completed.IsCompleted);
            Assert.Equal(42, completed.Result);

            var cancelled = await AsyncOps.TryOnBackgroundThread(() => 42, new CancellationToken(true));
            Assert.True(cancelled.IsCancelled);

            var thrown = await AsyncOps.Try<int>(() => throw new OperationCanceledException(), CancellationToken.None);
            Assert.True(thrown.IsCancelled);
        }

        [Fact]
        public async Task Waiting_stops_at_cancellation_or_timeout_without_the_task()
        {
            var never = new TaskCompletionSource<int>().Task;
            var cts = new CancellationTokenSource(20);
            Assert.Equal(0, await never.WithFastCancellationSafe(cts.Token));
            await Assert.ThrowsAsync<OperationCanceledException>(() => never.WithFastCancellation(new CancellationToken(true)));
            await Assert.ThrowsAsync<TimeoutException>(() => never.WithTimeout(TimeSpan.FromMilliseconds(20)));
            Assert.Equal(5, await Task.FromResult(5).WithTimeout(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void Query_builder_appends_encoded_arguments()
        {
            var uri = new UriQueryBuilder("https://host/path")
                .AppendArgument("scope", "name email")
                .AppendArgumentIf(false, "skipped", 1)
                .AppendArgument("count", 3)
                .Build();
            Assert.Equal("https://host/path?scope=name%20email&count=3", uri);
            Assert.Equal("link://x?a=1&b=c%26d", new UriQueryBuilder("link://x?a=1", false).AppendArgument("b", "c&d").Build());
            Assert.Equal("Id=5&Name=a+b", UriQueryBuilder.Build(new { Id = 5, Name = "a b", Missing = (string) null }, true));

            var parsed = UriUtil.ParseQueryString(uri, false);
            Assert.Equal("name email", parsed["scope"]);
            Assert.Equal("3", parsed["count"]);
        }
    }
}
