/*
 * Asks the end-round API to process a round and turns failures into reported errors and user
 * feedback. Each call builds a fresh network execution strategy. The strategy maps each exception
 * type to a handler. CallProcessRoundAsync raises the specific exceptions for server error code
 * 500. Each handler branches on the trigger source. CheckUpdate only reports the error. Claim and
 * Disconnect also show a calculation-in-progress popup, or store a pending error in the shared
 * round holder. For Disconnect, this extra step is skipped when the round was forfeited.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Views.Generic;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using Monosyne;

namespace BB.Features.CityDisconnect
{
	internal class ProcessRoundCommand : IProcessRoundCommand
	{
        /// <summary>
        /// The error description the server sends when a round transaction id is not recognised.
        /// </summary>
        private const string UnknownTransactionRoundIdParam = "UNKNOWN_TRANSACTION_ROUND_ID_PARAM";

		private readonly IEndRoundApi _endRoundApi;
		private readonly IErrorHandler _errorHandler;
		private readonly IRoundPendingDataHolder _roundPendingDataHolder;
		private readonly Func<INetworkExecutionStrategyBuilder> _strategyFactory;
		private readonly IShowPopupCommand _showPopupCommand;

		public ProcessRoundCommand(IEndRoundApi endRoundApi, IErrorHandler errorHandler, IRoundPendingDataHolder roundPendingDataHolder, Func<INetworkExecutionStrategyBuilder> strategyFactory, IShowPopupCommand showPopupCommand)
		{
			_endRoundApi = endRoundApi;
			_errorHandler = errorHandler;
			_strategyFactory = strategyFactory;
			_roundPendingDataHolder = roundPendingDataHolder;
			_showPopupCommand = showPopupCommand;
		}

		public Task<OperationResult<UniformResponse<ProcessRoundResponse>>> ExecuteAsync(string roundId, TriggerSource source, bool isForfeit, IViewContext viewContext, CancellationToken token)
		{
			// The handlers are registered on the builder before Build. The strategy then runs
			// CallProcessRoundAsync with the token, and the OperationResult reports whether it
			// completed or was cancelled.
			return _strategyFactory()
				.ExecuteIf<NoResponseException>(e => HandleProcessRoundNoResponseExceptionAsync(e, source, isForfeit, $"RoundId: {roundId}", viewContext, token))
				.ExecuteIf<UnknownRoundTransactionIdException>(e => ProcessRoundUnknownRoundTransactionIdExceptionAsync(e, source, isForfeit, $"RoundId: {roundId}",viewContext, token))
                .ExecuteIf<NoRefundsException>(e => HandleProcessRoundExceptionAsync(e, source, isForfeit, $"RoundId: {roundId}",viewContext, token))
				.ExecuteIf<ProcessRoundException>(e => HandleProcessRoundExceptionAsync(e, source, isForfeit, $"RoundId: {roundId}",viewContext, token))
				.ExecuteIfRecoverableException(Errors.BingoProcessRoundInvalid, _ => Core.Utils.TaskUtils.CompletedTask, $"RoundId: {roundId}")
				.Build<UniformResponse<ProcessRoundResponse>>()
				.ExecuteAsync(() => CallProcessRoundAsync(roundId), token);
		}

		private async Task<UniformResponse<ProcessRoundResponse>> CallProcessRoundAsync(string roundId)
		{
            var response = await _endRoundApi.ProcessRoundAsync(roundId, true);
			// Only an unsuccessful response with error code 500 is turned into an exception. Other
			// failed responses are returned unchanged for the caller to inspect.
			if (!response.IsSuccessful && response.ErrorCode == 500)
			{
				if (response.ErrorDescription == UnknownTransactionRoundIdParam)
				{
					throw new UnknownRoundTransactionIdException(response.ErrorCode, $"RoundId: {roundId}");
				}

				throw new ProcessRoundException(response.ErrorCode, $"RoundId: {roundId}");
			}
			return response;
		}

		/// <summary>
		/// A missing response is reported under a different error code for each source. Claim and
		/// non-forfeit Disconnect also show the in-progress popup and wait for it. A source not
		/// listed here does nothing.
		/// </summary>
		private async Task HandleProcessRoundNoResponseExceptionAsync(NoResponseException exception, TriggerSource source, bool isForfeit, string message, IViewContext viewContext, CancellationToken token)
		{
			switch (source)
			{
				case TriggerSource.CheckUpdate:
					_errorHandler.Handle(new ReportableError(Errors.BingoRecoveryRefundResponseInvalid, message, exception));
					break;
				case TriggerSource.Claim:
					_errorHandler.Handle(new ReportableError(Errors.BingoProcessResponseEmpty, message, exception));
					await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token, popup => popup.AsCalculationInProgress(false));
					break;
				case TriggerSource.Disconnect:
					_errorHandler.Handle(new ReportableError(Errors.BingoProcessRoundInvalid, message, exception));
					if (!isForfeit)
					{
						await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token, popup => popup.AsCalculationInProgress(false));
					}
					break;
			}
		}

		/// <summary>
		/// This handler shows no popup. Instead, Claim and non-forfeit Disconnect store a
		/// PendingError on the shared round holder, where other code can read it later.
		/// </summary>
		private Task ProcessRoundUnknownRoundTransactionIdExceptionAsync(UnknownRoundTransactionIdException exception, TriggerSource source, bool isForfeit, string message, IViewContext viewContext, CancellationToken token)
		{
			switch (source)
			{
				case TriggerSource.CheckUpdate:
					_errorHandler.Handle(new ReportableError(Errors.BingoRecoveryRefundResponseInvalid, message, exception));
					break;
				case TriggerSource.Claim:
					_errorHandler.Handle(new ReportableError(Errors.BingoClaimAlreadyProcessed, message, exception));
					_roundPendingDataHolder.PendingError = PendingError.BingoClaimAlreadyProcessed;
					break;
				case TriggerSource.Disconnect:
					_errorHandler.Handle(new ReportableError(Errors.BingoProcessRoundInvalid, message, exception));
					if (!isForfeit)
					{
						_roundPendingDataHolder.PendingError = PendingError.BingoProcessRoundInvalid;
					}
					break;
			}
			return Task.CompletedTask;
		}
		
		/// <summary>
		/// Claim reports the error as an invalid response, while Disconnect reports it as an
		/// invalid round. Otherwise the popup logic matches the no-response handler.
		/// </summary>
		private async Task HandleProcessRoundExceptionAsync(AppException exception, TriggerSource source, bool isForfeit, string message, IViewContext viewContext, CancellationToken token)
		{
			switch (source)
			{
				case TriggerSource.CheckUpdate:
					_errorHandler.Handle(new ReportableError(Errors.BingoRecoveryRefundResponseInvalid, message, exception));
					break;
				case TriggerSource.Claim:
					_errorHandler.Handle(new ReportableError(Errors.BingoProcessResponseInvalid, message, exception));
					await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token, popup => popup.AsCalculationInProgress(false));
					break;
				case TriggerSource.Disconnect:
					_errorHandler.Handle(new ReportableError(Errors.BingoProcessRoundInvalid, message, exception));
					if (!isForfeit)
					{
						await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token, popup => popup.AsCalculationInProgress(false));
					}
					break;
			}
		}
	}
}
