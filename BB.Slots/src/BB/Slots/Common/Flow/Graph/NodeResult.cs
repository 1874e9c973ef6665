/*
 * Provides two IFlowNodeResult implementations and a completion helper. EmptyNodeResult carries
 * only flags and exposes three shared instances. SingleNodeResult<T> adds a reference value, and
 * its shared Canceled and Skipped instances hold null. Each FromTokenState returns Canceled once
 * the token has been canceled and a success otherwise. IsCompleted treats a result as completed
 * only when neither flag is set; the predicate wrappers check this before any user predicate.
 */
using System.Threading;

namespace BB.Slots.Common.Flow.Graph
{
    internal class EmptyNodeResult : IFlowNodeResult
    {
        public static readonly EmptyNodeResult Success = new EmptyNodeResult(false, false);
        public static readonly EmptyNodeResult Canceled = new EmptyNodeResult(true, false);
        public static readonly EmptyNodeResult Skipped = new EmptyNodeResult(false, true);

        public static EmptyNodeResult FromTokenState(CancellationToken token)
        {
            return token.IsCancellationRequested ? Canceled : Success;
        }
        
        public bool IsCanceled { get; }
        public bool IsSkipped { get; }

        private EmptyNodeResult(bool isCanceled, bool isSkipped)
        {
            IsCanceled = isCanceled;
            IsSkipped = isSkipped;
        }
    }

    internal class SingleNodeResult<T> : IFlowNodeResult
        where T : class
    {
        /// <summary>
        /// The object initializers can set the private setters because they run inside the class.
        /// </summary>
        public static readonly SingleNodeResult<T> Canceled = new SingleNodeResult<T>(null) { IsCanceled = true };
        public static readonly SingleNodeResult<T> Skipped = new SingleNodeResult<T>(null) { IsSkipped = true };

        /// <summary>
        /// Value is null for the shared Canceled and Skipped instances.
        /// </summary>
        public readonly T Value;

        public static SingleNodeResult<T> Success(T value)
        {
            return new SingleNodeResult<T>(value);
        }

        public static SingleNodeResult<T> FromTokenState(T value, CancellationToken token)
        {
            return token.IsCancellationRequested
                ? Canceled
                : Success(value);
        }

        private SingleNodeResult(T value)
        {
            Value = value;
        }

        public bool IsCanceled { get; private set; }
        public bool IsSkipped { get; private set; }
    }

    internal static class NodeResultUtils
    {
        public static bool IsCompleted(this IFlowNodeResult result)
            => !result.IsCanceled && !result.IsSkipped;
    }
}
