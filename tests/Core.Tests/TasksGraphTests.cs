/*
 * Checks the tasks graph in three cases. Nodes run after the nodes they depend on and receive
 * their typed results. A failing node keeps its dependents from running and fails the whole run. A
 * cancelled start token keeps any node from starting.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils.TasksGraph;
using XLog;
using Xunit;

namespace Core.Tests
{
    public class TasksGraphTests
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(TasksGraphTests));

        [Fact]
        public async Task Nodes_run_after_their_parents_and_receive_their_results()
        {
            var order = new ConcurrentQueue<string>();
            var builder = new TasksGraphBuilder();
            // "sum" depends on "log" only for ordering, on the int result of the node with
            // identity "two", and on a string result chosen by type alone, which only "text"
            // produces. Its lambda receives the two results in that order.
            builder.Node("sum").DependsOn("log").DependsOn<int>("two").DependsOn<string>().Result(async (two, text) =>
            {
                order.Enqueue("sum:" + two + text);
                await Task.Yield();
            });
            // The delay keeps "text" running after the other nodes, so "sum" coming last shows
            // that it waited for all its parents.
            builder.Node("text").Result(async () =>
            {
                await Task.Delay(20);
                order.Enqueue("text");
                return "x";
            });
            builder.Node("two").Identity("two").Result(() => Task.FromResult(2));
            builder.Node("log").Identity("log").Result(() => order.Enqueue("log"));
            builder.WithLogger(Log);

            await new TasksGraph(builder.Build()).RunAllTasks();

            Assert.Equal("sum:2x", order.ToArray()[order.Count - 1]);
            Assert.Contains("text", order);
            Assert.Contains("log", order);
        }

        [Fact]
        public async Task A_failing_parent_fails_its_dependents_and_the_graph()
        {
            var ran = false;
            var builder = new TasksGraphBuilder();
            builder.Node("bad").Identity("bad").Result(() => Task.FromException(new InvalidOperationException("boom")));
            builder.Node("child").DependsOn("bad").Result(() => ran = true);
            builder.WithLogger(Log);
            var graph = new TasksGraph(builder.Build());

            await Assert.ThrowsAsync<InvalidOperationException>(() => graph.RunAllTasks());
            Assert.False(ran);
            // There are two inner exceptions for two nodes, so the dependent that never ran is
            // reported as failed rather than skipped.
            Assert.Equal(2, graph.GetAggregateException().InnerExceptions.Count);
        }

        [Fact]
        public void A_cancelled_graph_refuses_to_start_nodes()
        {
            var builder = new TasksGraphBuilder();
            builder.Node("one").Result(() => { });
            var cts = new CancellationTokenSource();
            builder.WithStartCancellation(cts.Token).WithLogger(Log);
            var graph = new TasksGraph(builder.Build());
            cts.Cancel();

            // Reading a node's task after cancellation throws before any node starts.
            Exception thrown = null;
            // RunAllTasks isn't awaited here, so an exception thrown synchronously is caught
            // directly rather than through a task.
            try { graph.RunAllTasks(); } catch (Exception e) { thrown = e; }
            Assert.IsType<OperationCanceledException>(thrown);
        }
    }
}
