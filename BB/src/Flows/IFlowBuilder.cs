/*
 * Fluent builder for a flow. Each With method adds a unit with a priority and an optional name and
 * returns the builder; Build then creates an IReadOnlyFlow from a name, a context and a token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Flows.Units;

namespace BB.Flows
{
    public interface IFlowBuilder<TFlowContext, in TPriority>
    {
        IFlowBuilder<TFlowContext, TPriority> WithVoid(Action<TFlowContext, CancellationToken> action, TPriority priority, string name = null);
        IFlowBuilder<TFlowContext, TPriority> WithTask(Func<TFlowContext, CancellationToken, Task> action, TPriority priority, string name = null);
        /// <summary>
        /// Takes a factory that returns an ILifecycleUnit rather than a task.
        /// </summary>
        IFlowBuilder<TFlowContext, TPriority> WithOverlapUnit(Func<TFlowContext, CancellationToken, ILifecycleUnit> action, TPriority priority, string name = null);

        IReadOnlyFlow Build(string name, TFlowContext context, CancellationToken token);
    }
}
