/*
 * Pairs a flow node executor with a predicate over a node result; both fields are readonly and set
 * only by the constructor.
 */
using System;

namespace BB.Slots.Common.Flow.Graph
{
    internal struct ExecutorDependency
    {
        public readonly FlowNodeExecutor Executor;
        public readonly Func<IFlowNodeResult, Boolean> Predicate;

        public ExecutorDependency(FlowNodeExecutor executor, Func<IFlowNodeResult, Boolean> predicate)
        {
            Executor = executor;
            Predicate = predicate;
        }
    }
}
