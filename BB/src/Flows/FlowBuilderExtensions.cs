using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Flows.Units;

namespace BB.Flows
{
    /// <summary>
    /// The call forms of <see cref="IFlowBuilder{TFlowContext,TPriority}"/> that the room modules use
    /// (named task and unit provider); they forward to the builder.
    /// </summary>
    public static class FlowBuilderExtensions
    {
        public static IFlowBuilder<TFlowContext, TPriority> WithTask<TFlowContext, TPriority>(
            this IFlowBuilder<TFlowContext, TPriority> builder,
            Func<TFlowContext, CancellationToken, Task> task,
            TPriority priority) =>
            builder.WithTask(task, priority, null);

        public static IFlowBuilder<TFlowContext, TPriority> WithOverlapUnit<TFlowContext, TPriority>(
            this IFlowBuilder<TFlowContext, TPriority> builder,
            Func<TFlowContext, CancellationToken, ILifecycleUnit> unitProvider,
            TPriority priority) =>
            builder.WithOverlapUnit(unitProvider, priority, null);
    }
}
