/*
 * Runs the exchange API call through a network strategy that shows a connection-lost popup when
 * offline and an error popup for recoverable errors. An ApiResponseException with one specific
 * error code is passed to IgnoreIf. If the call completes but the server marks the exchange as
 * expired, an error popup is shown and a default result is returned in place of the response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core;

namespace BB.Features.Joker.Communication
{
    /// <summary>
    /// Wraps the exchange call with network error handling, and treats an expired exchange as a
    /// failure.
    /// </summary>
    internal class JokerExchangeCommand : IJokerExchangeCommand
    {
        private readonly IJokerApi _jokerApi;
        private readonly IErrorHandler _errorHandler;
        private readonly INetworkExecutionStrategyBuilder _strategyBuilder;

        public JokerExchangeCommand(IJokerApi jokerApi, IErrorHandler errorHandler, Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _jokerApi = jokerApi;
            _errorHandler = errorHandler;
            // One strategy builder is made per command instance and reused for each call.
            _strategyBuilder = strategyBuilderFactory();
        }

        /// <summary>
        /// Returns the strategy's result unchanged unless it completed with an expired payload.
        /// </summary>
        public async Task<OperationResult<JokerExchangeResponseDto>> ExecuteAsync(int itemId, int featureId, int featureUid, IViewContext viewContext, CancellationToken token)
        {
            var result = await _strategyBuilder
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(error => error.ErrorCode == 0x19A)
                .ShowErrorPopupIfRecoverableException(Errors.JokerExchangeError, viewContext, token)
                .Build<JokerExchangeResponseDto>()
                .ExecuteAsync(() => _jokerApi.ExchangeAsync(itemId, featureId, featureUid), token);

            // Check if exchange was expired
            if (result.IsCompleted && result.Result.isExpired)
            {
                const int jokerExchangeFailedCode = 100204;
                // The expired case is reported under its own code with an empty message, and the
                // popup is awaited before returning.
                await _errorHandler.HandleWithErrorPopupAsync(new ErrorHandling.ErrorReporter.ReportableError(jokerExchangeFailedCode, ""), viewContext, token);
                return new OperationResult<JokerExchangeResponseDto>();
            }

            return result;
        }
    }
}
