/*
 * Adapts a typed node task into the untyped form that FlowNodeExecutor calls. Each WithTask
 * overload wraps a delegate with zero to three typed inputs into one that reads those inputs by
 * index from a results array. It also records one FlowTaskParameter per input in the same order,
 * so callers must fill the array in Parameters order. GetTaskAsync runs the delegate and maps the
 * token and the typed result's flags to a canceled, skipped or successful FlowTaskResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Graph
{
    internal class FlowTaskSource<TNode, TResult> : IFlowTaskSource<TNode, TResult>
        where TNode : IFlowNode<TResult>
        where TResult : IFlowNodeResult
    {
        private FlowTaskSource(TaskFuncDelegate func, params FlowTaskParameter[] parameters)
        {
            // With params, a call that passes no parameters already gives an empty array; the ??
            // covers an explicit null.
            Parameters = parameters ?? Array.Empty<FlowTaskParameter>();
            _func = func;
        }

        public FlowTaskParameter[] Parameters { get; }
        
        public async Task<FlowTaskResult<IFlowNodeResult>> GetTaskAsync(IFlowNode node, IApparatus apparatus, IFlowNodeResult[] parameters, CancellationToken token)
        {
            // This throws InvalidCastException if the node is not a TNode.
            var result = await _func((TNode)node, apparatus, parameters, token);
            // Cancellation of the token wins over the result's own flags. A success wraps the
            // typed result itself, since it is an IFlowNodeResult.
            if (token.IsCancellationRequested || result.IsCanceled)
                return FlowTaskResult<IFlowNodeResult>.Canceled;
            if (result.IsSkipped)
                return FlowTaskResult<IFlowNodeResult>.Skipped;
            return FlowTaskResult<IFlowNodeResult>.Success(result);
        }

        public static FlowTaskSource<TNode, TResult> WithTask(Func<TNode, IApparatus, CancellationToken, Task<TResult>> func)
        {
            // A task with no inputs ignores the results array and declares no parameters.
            return new FlowTaskSource<TNode, TResult>((s, a, p, t) => func(s, a, t));
        }
        
        public static FlowTaskSource<TNode, TResult> WithTask<TSource, TParam>(Func<TNode, IApparatus, TParam, CancellationToken, Task<TResult>> func, Func<TParam, bool> predicate = null)
            where TSource : IFlowNode<TParam>
            where TParam : IFlowNodeResult
        {
            // p[0] is the result the executor matched to TParam's exact runtime type.
            return new FlowTaskSource<TNode, TResult>((s, a, p, t) => func(s, a, (TParam)p[0], t),
                new FlowTaskParameter(typeof(TSource), typeof(TParam), WrapPredicate(predicate)));
        }

        public static FlowTaskSource<TNode, TResult> WithTask<TSource1, TSource2, TParam1, TParam2>(
            Func<TNode, IApparatus, TParam1, TParam2, CancellationToken, Task<TResult>> func
            , Func<TParam1, bool> predicate1 = null
            , Func<TParam2, bool> predicate2 = null)
            where TSource1 : IFlowNode<TParam1>
            where TSource2 : IFlowNode<TParam2>
            where TParam1 : IFlowNodeResult
            where TParam2 : IFlowNodeResult
        {
            // p[0] and p[1] follow the declaration order of the two parameters.
            return new FlowTaskSource<TNode, TResult>((s, a, p, t) => func(s, a, (TParam1)p[0], (TParam2)p[1], t),
                new FlowTaskParameter(typeof(TSource1), typeof(TParam1), WrapPredicate(predicate1)),
                new FlowTaskParameter(typeof(TSource2), typeof(TParam2), WrapPredicate(predicate2)));
        }
        
        public static FlowTaskSource<TNode, TResult> WithTask<TSource1, TSource2, TSource3, TParam1, TParam2, TParam3>(
            Func<TNode, IApparatus, TParam1, TParam2, TParam3, CancellationToken, Task<TResult>> func
            , Func<TParam1, bool> predicate1 = null
            , Func<TParam2, bool> predicate2 = null
            , Func<TParam3, bool> predicate3 = null)
            where TSource1 : IFlowNode<TParam1>
            where TSource2 : IFlowNode<TParam2>
            where TSource3 : IFlowNode<TParam3>
            where TParam1 : IFlowNodeResult
            where TParam2 : IFlowNodeResult
            where TParam3 : IFlowNodeResult
        {
            return new FlowTaskSource<TNode, TResult>((s, a, p, t) => func(s, a, (TParam1)p[0], (TParam2)p[1], (TParam3)p[2], t),
                new FlowTaskParameter(typeof(TSource1), typeof(TParam1), WrapPredicate(predicate1)),
                new FlowTaskParameter(typeof(TSource2), typeof(TParam2), WrapPredicate(predicate2)),
                new FlowTaskParameter(typeof(TSource3), typeof(TParam3), WrapPredicate(predicate3)));
        }

        /// <summary>
        /// A null predicate becomes a check that the result is completed and nothing else.
        /// </summary>
        private static Func<object, bool> WrapPredicate<TParam>(Func<TParam, bool> predicate = null)
            where TParam : IFlowNodeResult
        {
            return predicate == null
                ? WrapCompletionCheck<TParam>(o => true)
                : WrapCompletionCheck(predicate);
        }

        private static Func<object, bool> WrapCompletionCheck<TInput>(Func<TInput, bool> predicate)
            where TInput : IFlowNodeResult
        {
            return result =>
            {
                // This throws InvalidCastException if the result is not a TInput.
                var casted = (TInput)result;
                return casted.IsCompleted() && predicate(casted);
            };
        }

        /// <summary>
        /// This is the untyped shape that every WithTask overload is reduced to.
        /// </summary>
        private delegate Task<TResult> TaskFuncDelegate(TNode node, IApparatus apparatus, IFlowNodeResult[] results, CancellationToken token);
        
        private readonly TaskFuncDelegate _func;
    }
}
