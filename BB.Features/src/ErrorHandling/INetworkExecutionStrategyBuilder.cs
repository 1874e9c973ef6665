/*
 * Fluent builder for a network execution strategy. Each configuration method returns the builder
 * so calls chain, and Build or Build<TResult> ends the chain with an untyped or result-typed
 * strategy. Configuration is keyed by exception type and optionally narrowed by a predicate,
 * paired with ignoring, a callback, retrying, continuing or a popup.
 */
namespace BB.Features.ErrorHandling
{
    using BB.Controllers;
    using BB.Execution;
    using Core;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface INetworkExecutionStrategyBuilder
    {
        /// <summary>
        /// Every generic method here constrains TException to Exception, and predicate defaults to
        /// null when omitted.
        /// </summary>
        INetworkExecutionStrategyBuilder IgnoreIf<TException>(Func<TException, bool> predicate = null)
            where TException : Exception;

        /// <summary>
        /// This TResult belongs to the method and is unrelated to the one on Build&lt;TResult&gt;,
        /// so the compiler does not check that the default result matches the type later built.
        /// </summary>
        INetworkExecutionStrategyBuilder IgnoreIf<TException, TResult>(TResult defaultResult, Func<TException, bool> predicate = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ExecuteIf<TException>(Func<TException, Task> onException, Func<TException, bool> predicate = null)
            where TException : Exception;

        /// <summary>
        /// Differs from the shorter ExecuteIf by a leading int errorCode, so the two overloads
        /// cannot be confused at a call site.
        /// </summary>
        INetworkExecutionStrategyBuilder ExecuteIf<TException>(int errorCode, Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null, string message = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ExecuteAndRetryIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ExecuteAndContinueIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ExecuteAndIgnoreIf<TException>(Func<TException, Task> funcOfTask, Func<TException, bool> predicate = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ShowErrorPopupIf<TException>(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, Func<TException, bool> predicate = null, string message = null)
            where TException : Exception;

        INetworkExecutionStrategyBuilder ShowErrorPopupAndRetryIf<TException>(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, Func<TException, bool> predicate = null)
            where TException : Exception;

        /// <summary>
        /// The connection lost variants take only a view context and token, with no exception type
        /// or predicate.
        /// </summary>
        INetworkExecutionStrategyBuilder ShowConnectionLostPopupIfNoInternet(IViewContext viewContext, CancellationToken cancellationToken);

        INetworkExecutionStrategyBuilder ShowConnectionLostPopupAndRetryIfNoInternet(IViewContext viewContext, CancellationToken cancellationToken);

        /// <summary>
        /// Because message comes before the params array, passing processing codes positionally
        /// requires giving message first, null included. With no codes given, processingCodes is an
        /// empty array.
        /// </summary>
        INetworkExecutionStrategyBuilder ExecuteIfRecoverableException(int errorCode, Func<AppException, Task> funcOfTask,
            string message = null, params int[] processingCodes);

        INetworkExecutionStrategyBuilder ShowErrorPopupIfRecoverableException(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, 
            string message = null, params int[] processingCodes);

        /// <summary>
        /// Unlike its two neighbours, this method has no message parameter, so codes follow the
        /// token directly.
        /// </summary>
        INetworkExecutionStrategyBuilder ShowErrorPopupAndRetryIfRecoverableException(int errorCode, IViewContext viewContext, CancellationToken cancellationToken,
            params int[] processingCodes);

        INetworkExecutionStrategyBuilder IgnoreIfRecoverableException(int errorCode, string message = null);

        /// <summary>
        /// Both parameters are optional; errorCode defaults to the ErrorCode.Unknown constant.
        /// </summary>
        INetworkExecutionStrategyBuilder ForSilentRequest(int errorCode = ErrorCode.Unknown, string message = null);

        INetworkExecutionStrategyBuilder CancelIfSocialNetworkAuthException();

        IExecutionStrategy Build();

        IExecutionStrategy<TResult> Build<TResult>();
    }
}
