/*
 * Processes pending round results and pending round errors while the controller runs. OnStart
 * subscribes to the event producer and picks up any result already stored in
 * IRoundPendingDataHolder. Each result is cleared from the holder and handed to
 * IProcessPendingRewardsCommand, with _processingResultModel making sure only one result is
 * processed at a time. When the producer signals a change while a pending error is set, a matching
 * error popup is shown and the error is reset in the holder.
 */
using BB.Controllers;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Views.Generic;
using Core;
using Monosyne;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.CityDisconnect
{
    public class ProcessRoundResultController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ProcessRoundResultController));

        private readonly IRoundResultEventProducer _eventProducer;
        private readonly IProcessPendingRewardsCommand _processPendingRewardsCommand;
        private readonly IRoundPendingDataHolder _roundPendingDataHolder;
        private readonly IErrorHandler _errorHandler;
        private readonly Commands.IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// This is non-null while a pending result is being processed, and it guards against
        /// starting a second one.
        /// </summary>
        private PendingResultModel _processingResultModel;

        public ProcessRoundResultController(IRoundResultEventProducer eventProducer,
            IProcessPendingRewardsCommand processPendingRewardsCommand,
            IRoundPendingDataHolder roundPendingDataHolder,
            IErrorHandler errorHandler,
            Commands.IShowPopupCommand showPopupCommand)
        {
            _eventProducer = eventProducer;
            _processPendingRewardsCommand = processPendingRewardsCommand;
            _roundPendingDataHolder = roundPendingDataHolder;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventProducer.Changed += OnChanged;
            _eventProducer.PendingResultReceived += OnPendingResult;

            // A result that arrived before the controller started is only in the holder, so it is
            // processed here after subscribing.
            if (_roundPendingDataHolder.PendingResultModel != null)
                ProcessPendingResult(_roundPendingDataHolder.PendingResultModel);
        }

        protected override void OnStop()
        {
            _eventProducer.Changed -= OnChanged;
            _eventProducer.PendingResultReceived -= OnPendingResult;
        }

        protected override void OnDispose()
        {
        }

        private void OnChanged()
        {
            // The error is set back to NoError right after the popup is started, so a later
            // Changed event does not show it again.
            if (_roundPendingDataHolder.PendingError != PendingError.NoError)
            {
                ShowPendingErrorPopupAsync(ViewContext, StopToken, _roundPendingDataHolder.PendingError);
                _roundPendingDataHolder.PendingError = PendingError.NoError;
            }
        }

        private void OnPendingResult(PendingResultModel pendingResult)
        {
            ProcessPendingResult(pendingResult);
        }

        private async void ProcessPendingResult(PendingResultModel pendingResult)
        {
            // Clearing the holder first means a stored result is consumed once, even when it is
            // rejected below as overlapping a result already in progress.
            _roundPendingDataHolder.PendingResultModel = null;
            if (_processingResultModel != null)
            {
                // The overlapping result is reported with both round ids and dropped, not queued.
                var errorDesc = "in progress round_id:" + _processingResultModel.RoundId + ", pending_results with round_id: " + pendingResult.RoundId;
                _errorHandler.Handle(new ReportableError(Errors.BingoRecoveryInProgress, errorDesc));
                return;
            }
            _processingResultModel = pendingResult;

            // The guard field is reset once the command finishes, whether it succeeds, throws or is cancelled.
            try
            {
                await _processPendingRewardsCommand.ExecuteAsync(_processingResultModel, this, StopToken);
            }
            catch (System.Exception e)
            {
                // Failures are only logged, so an exception from the command does not leave this
                // async void method.
                Log.Error("Processing pending result failed: " + e);
            }
            finally
            {
                _processingResultModel = null;
            }
        }

        private async Task ShowPendingErrorPopupAsync(IViewContext viewContext, System.Threading.CancellationToken token, PendingError pendingError)
        {
            // NoError and any unlisted value keep the code at 0, which the check below treats as
            // nothing to show. The claim-already-processed, empty-round and round-exception errors
            // all share the BingoClaimAlreadyProcessed code.
            var errorCode = 0;
            switch (pendingError)
            {
                case PendingError.BingoProcessRoundInvalid:
                    errorCode = Errors.BingoProcessRoundInvalid;
                    break;
                case PendingError.BingoDisconnectAlreadyProcessed:
                    errorCode = Errors.BingoDisconnectAlreadyProcessed;
                    break;
                case PendingError.BingoClaimAlreadyProcessed:
                case PendingError.BingoProcessRoundEmpty:
                case PendingError.BingoProcessRoundException:
                    errorCode = Errors.BingoClaimAlreadyProcessed;
                    break;
            }

            if (errorCode > 0)
            {
                await _showPopupCommand.CreateAndShowPopupAsync<IOopsPopup, Unit>(viewContext, token,
                    popup => popup.AsAlreadyProvidedReward(false, errorCode));
            }
        }
    }
}
