/*
 * Runs Blast server calls through a network execution strategy and turns the responses into
 * save-up models. Each public method gives CallAndConvertAsync an API call, a converter, an error
 * code and, for three of the four, an updater callback. The helper builds a fresh executor, sets
 * up popups or silent handling, runs the call, converts the response and passes any data to the
 * updater. A cancelled call returns an empty result and skips both conversion and the update.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common.Communication.Api;
using BB.Features.Blast.Common.Convertors;
using BB.Features.Blast.Common.Models;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Blast.Common.Communication.Services
{
    /// <summary>
    ///     Executes a server requests related to Blast mini game.
    /// </summary>
    internal class BlastCommunicationService : IBlastCommunicationService
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IBlastApi _blastApi;
        private readonly IBlastConverter _blastConverter;
        private readonly IBlastCommunicationUpdater _blastDataUpdater;


        public BlastCommunicationService(Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IBlastApi blastApi,
            IBlastConverter blastConverter,
            IBlastCommunicationUpdater blastDataUpdater)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _blastApi = blastApi;
            _blastConverter = blastConverter;
            _blastDataUpdater = blastDataUpdater;
        }


        /// <summary>
        ///     Send an impression about a tutorial.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<BlastInfoModel>>> SendTutorialImpressionAsync(int blastId,
            bool wasSkipped,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // Uses error code 101001, the same as GetDataAsync, and hands the converted tutorial
            // model to UpdateProcessTutorial.
            return CallAndConvertAsync(() => _blastApi.SendTutorialImpressionAsync(blastId, wasSkipped),
                _blastConverter.ConvertToTutorialModel,
                101001,
                viewContext,
                cancellationToken,
                _blastDataUpdater.UpdateProcessTutorial);
        }

        /// <summary>
        ///     Get a data of a mini game with blast Id.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<BlastDataModel>>> GetDataAsync(int blastId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            return CallAndConvertAsync(() => _blastApi.GetDataAsync(blastId),
                _blastConverter.ConvertToBlastModel,
                101001,
                viewContext,
                cancellationToken,
                _blastDataUpdater.UpdateGetData);
        }

        /// <summary>
        ///     Sends a player's tap on mini game cell.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<BlastPickCellModel>>> PickCellAsync(int blastId,
            int cellIndex,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // Error code 101002 is unique to picks, and UpdatePickCell receives the converted pick
            // model.
            return CallAndConvertAsync(() => _blastApi.PickCellAsync(blastId, cellIndex),
                _blastConverter.ConvertToPickCellModel,
                101002,
                viewContext,
                cancellationToken,
                _blastDataUpdater.UpdatePickCell);
        }

        /// <summary>
        ///     Process close mini game.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> ProcessCloseGameAsync(int blastId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // Close passes no updater and sets showPopup to false, so the executor is set up with
            // ForSilentRequest instead of the connection-lost and error popups.
            return CallAndConvertAsync(() => _blastApi.ProcessCloseGameAsync(blastId),
                _blastConverter.ConvertToCloseModel,
                101004,
                viewContext,
                cancellationToken,
                null,
                false);
        }

        /// <summary>
        /// Generic over the raw response type and the model type, so all four requests share one
        /// execution and conversion path.
        /// </summary>
        private async Task<IOperationResult<SaveUpDataModel<TModel>>> CallAndConvertAsync<TResponse, TModel>(
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
            int errorCode,
            IViewContext viewContext,
            CancellationToken cancellationToken,
            Action<TModel> afterConvertAction = null,
            bool showPopup = true)
        {
            // A new builder for each call, so popup settings never carry over from one request to
            // the next.
            var executor = _networkExecutionStrategyBuilderFactory.Invoke();
            if (showPopup)
            {
                executor
                    .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(errorCode, viewContext, cancellationToken);
            }
            else
            {
                executor.ForSilentRequest(errorCode);
            }

            OperationResult<TResponse> operationResult = await executor
                .Build<TResponse>()
                .ExecuteAsync(executeFunc, cancellationToken);

            // A cancelled call returns a result with no model, and skips conversion and the
            // updater.
            if (operationResult.IsCancelled)
            {
                return new OperationResult<SaveUpDataModel<TModel>>();
            }

            SaveUpDataModel<TModel> result = convertFunc(operationResult.Result);
            // The updater runs only when the converted model has data, so empty models never
            // change the data it updates.
            if (result.HasData && afterConvertAction != null)
            {
                afterConvertAction(result.Data);
            }

            // Wraps the model even when HasData is false, so callers must check HasData
            // themselves.
            return new OperationResult<SaveUpDataModel<TModel>>(result);
        }
    }
}
