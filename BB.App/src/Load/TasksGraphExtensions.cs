using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Infra;
using Core.Utils.TasksGraph;

namespace BB.App.Load
{
    /// <summary>
    /// The graph form the load controllers use: a node is added from the method it runs (named
    /// after it), its identity and parents are set on the returned builder, and the built nodes are
    /// tracked by the observer and run as one graph. The node itself is Core's (Node(name).Result).
    /// </summary>
    internal static class TasksGraphExtensions
    {
        public static TaskNodeBuilder Node(this TasksGraphBuilder builder, Func<Task> task)
        {
            var node = builder.Node(task.Method.Name);
            node.Result(task);
            return node;
        }

        public static TaskNodeBuilder Node<TResult>(this TasksGraphBuilder builder, Func<Task<TResult>> task)
        {
            var node = builder.Node(task.Method.Name);
            node.Result(task);
            return node;
        }

        public static TaskNodeBuilder Node(this TasksGraphBuilder builder, Action action)
        {
            var node = builder.Node(action.Method.Name);
            node.Result(action);
            return node;
        }

        public static TaskNodeBuilder ForEach<T>(this TaskNodeBuilder node, IEnumerable<T> items, Action<TaskNodeBuilder, T> action)
        {
            foreach (T item in items)
                action(node, item);
            return node;
        }

        public static TasksGraph InitializeWith(this List<TaskNode> nodes, ITaskNodeExecutionObserver observer)
        {
            observer.Track(nodes);
            return new TasksGraph(nodes);
        }

        public static CancellationTokenRegistration RegisterWithDisposable(this CancellationToken token, Action callback)
        {
            return token.Register(callback);
        }
    }
}
