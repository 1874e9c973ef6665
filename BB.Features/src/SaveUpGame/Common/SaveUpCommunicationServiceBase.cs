/*
 * Base for save-up network calls. Each call takes a fresh execution-strategy builder from the
 * factory, sets how failures are reported, builds the strategy and runs the given request through
 * it. CallAsync always runs silently with the given error code. CallAndConvertAsync either shows
 * connection-lost and error popups or runs silently. It then turns the response into a model and
 * hands that model to an optional success callback.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.SaveUpGame.Common
{
    internal abstract class SaveUpCommunicationServiceBase
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        protected SaveUpCommunicationServiceBase(Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
        }

        protected Task<IOperationResult>  CallAsync(Func<Task> executeFunc, int errorCode, CancellationToken cancellationToken)
        {
            // A new builder per call keeps one call's reporting settings from carrying into the
            // next call.
            var builder = _networkExecutionStrategyBuilderFactory();

            builder.ForSilentRequest(errorCode);

            return builder
                .Build()
                .ExecuteAsync(executeFunc, cancellationToken);
        }

        protected async Task<IOperationResult<TModel>> CallAndConvertAsync<TResponse, TModel>(
            Func<Task<TResponse>> executeFunc, Func<TResponse, TModel> modelFactory, int errorCode,
            IViewContext viewContext, CancellationToken cancellationToken, bool showPopup = true, Action<TModel> onSuccess = null)
        {
            var builder = _networkExecutionStrategyBuilderFactory();

            if (showPopup)
            {
                builder
                    .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(errorCode, viewContext, cancellationToken);
            }
            else
            {
                builder.ForSilentRequest(errorCode);
            }

            var response = await builder.Build<TResponse>().ExecuteAsync(executeFunc, cancellationToken);

            // A cancelled call returns the parameterless result, without running the model factory
            // or the success callback.
            if (response.IsCancelled)
            {
                return new OperationResult<TModel>();
            }

            var result = modelFactory(response.Result);

            onSuccess?.Invoke(result);

            return new OperationResult<TModel>(result);
        }
    }
}
