/*
 * Runs each feature API call through a network execution strategy and converts the DTO response
 * into a model inside an operation result. Open, spin and collect build a strategy that adds a
 * connection-lost popup and a popup for recoverable errors with a request-specific code. The fish
 * gift request uses a silent strategy that ignores NoResponseException. Spin and collect first
 * turn their models into one string dictionary per wheel for the request. Both private helpers
 * return a result with no model when the call is cancelled; only otherwise do they run the
 * converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using BB.Features.ErrorHandling;

namespace BB.Features.BlitzyFortune.Communication
{
    internal class BlitzyFortuneCommunicationService : IBlitzyFortuneCommunicationService
    {
        private readonly IBlitzyFortuneApi _blitzyFortuneApi;
        private readonly Model.IBlitzyFortuneConverter _blitzyFortuneConverter;
        private readonly Modules.Wheels.Communication.Models.IWheelsConverter _wheelsConverter;
        private readonly Modules.Retention.Communication.Models.IRetentionConverter _retentionConverter;
        /// <summary>
        /// Invoked once for every request to start a new builder chain.
        /// </summary>
        private readonly Func<Features.ErrorHandling.INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

        public BlitzyFortuneCommunicationService(
            IBlitzyFortuneApi blitzyFortuneApi,
            Model.IBlitzyFortuneConverter blitzyFortuneConverter,
            Modules.Wheels.Communication.Models.IWheelsConverter wheelsConverter,
            Modules.Retention.Communication.Models.IRetentionConverter retentionConverter,
            Func<Features.ErrorHandling.INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
        {
            _blitzyFortuneApi = blitzyFortuneApi;
            _blitzyFortuneConverter = blitzyFortuneConverter;
            _wheelsConverter = wheelsConverter;
            _retentionConverter = retentionConverter;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
        }

        /// <summary>
        /// Uses the plain converter, so an exception thrown while converting the response faults
        /// the returned task rather than yielding a result without a model.
        /// </summary>
        public Task<IOperationResult<Model.OpenBlitzyFortuneModel>> OpenBlitzyFortuneAsync(
            BB.Controllers.IViewContext viewContext,
            CancellationToken token)
        {
            var errorCode = Errors.BlitzyFortuneOpenError;
            var executionStrategy = CreateExecutionStrategyWithErrorPopup<Dto.OpenBlitzyFortuneResponse>(errorCode, viewContext, token);
            return CallAndConvertAsync(
                executionStrategy: executionStrategy,
                executeFunc: _blitzyFortuneApi.OpenBlitzyFortuneAsync,
                modelFactory: _blitzyFortuneConverter.ConvertOpenBlitzyFortuneResponse,
                cancellationToken: token);
        }

        public Task<IOperationResult<Modules.Wheels.Communication.Models.SpinResultModel>> SpinWheelsAsync(
            Modules.Wheels.Communication.Models.WheelModel[] wheelModels,
            BB.Controllers.IViewContext viewContext,
            CancellationToken token)
        {
            // The method is not async, so a null wheel or WheelConfiguration throws here
            // synchronously, before any strategy or request exists.
            var context = GetSpinRequestContext(wheelModels);

            var errorCode = Errors.BlitzyFortuneFreeSpinError;
            var executionStrategy = CreateExecutionStrategyWithErrorPopup<Modules.Wheels.Communication.Dto.WheelSpinResponse>(errorCode, viewContext, token);
            return CallAndTryConvertAsync<Modules.Wheels.Communication.Dto.WheelSpinResponse, Modules.Wheels.Communication.Models.SpinResultModel>(
                executionStrategy: executionStrategy,
                executeFunc: () => _blitzyFortuneApi.SpinWheelsAsync(context),
                modelFactory: _wheelsConverter.TryConvertSpinResult,
                cancellationToken: token);
        }

        public Task<IOperationResult<Modules.Wheels.Communication.Models.CollectResultModel>> CollectSpinRewardsAsync(
            Modules.Wheels.Communication.Models.WonWedgeModel[] wonWedges,
            BB.Controllers.IViewContext viewContext,
            CancellationToken token)
        {
            var context = GetCollectRequestContext(wonWedges);
            // Flattens the single value of each dictionary. For two wedges whose wheel types map
            // to X and Y, the message ends with "X, Y".
            var message = "Failed rewards collection from wheels of type: " + string.Join(", ", context.SelectMany(r => r.Values));

            var errorCode = Errors.BlitzyFortuneWheelCollectFailedError;
            // Collect is the only request that passes a custom message to the error popup.
            var executionStrategy = CreateExecutionStrategyWithErrorPopup<Modules.Wheels.Communication.Dto.WheelCollectResponse>(errorCode, viewContext, token, message);
            return CallAndTryConvertAsync<Modules.Wheels.Communication.Dto.WheelCollectResponse, Modules.Wheels.Communication.Models.CollectResultModel>(
                executionStrategy: executionStrategy,
                executeFunc: () => _blitzyFortuneApi.CollectSpinRewardsAsync(context),
                modelFactory: _wheelsConverter.TryConvertCollectResult,
                cancellationToken: token);
        }

        public void SendEliteUnlockImpression()
        {
            // The task is not awaited and no execution strategy wraps it, so callers get no
            // result, and no popup is shown.
            _blitzyFortuneApi.SendEliteUnlockImpressionAsync().AvoidUnobserved();
        }

        public Task<IOperationResult<Modules.Retention.Communication.Models.FishGiftModel>> CollectFishGiftAsync(CancellationToken token)
        {
            var errorCode = Errors.BlitzyFortuneFishGiftCollectFailedError;
            // No view context is passed and no popup rule is chained. NoResponseException is
            // ignored, and other failures go through ForSilentRequest with this code and message.
            var executionStrategy = _networkExecutionStrategyBuilderFactory()
                .IgnoreIf<NoResponseException>()
                .ForSilentRequest(errorCode, "Failed to collect fish gift rewards")
                .Build<Modules.Retention.Communication.Dto.CollectFishGiftResponse>();

            return CallAndConvertAsync(
                executionStrategy: executionStrategy,
                executeFunc: _blitzyFortuneApi.CollectFishGiftAsync,
                modelFactory: x => _retentionConverter.ConvertFishGift(x.fishGift),
                cancellationToken: token);
        }

        /// <summary>
        /// Produces one dictionary per wheel, in input order, with its mapped type string and
        /// configuration hash. An empty array gives an empty context.
        /// </summary>
        private static IReadOnlyDictionary<string, string>[] GetSpinRequestContext(Modules.Wheels.Communication.Models.WheelModel[] wheelModels)
        {
            return wheelModels.Select(w => new Dictionary<string, string>
            {
                ["wheelType"] = Modules.Wheels.Communication.Models.WheelTypeToStringMapping.GetString(w.WheelConfiguration.Type),
                ["hash"] = w.WheelConfiguration.Hash
            }.AsReadOnly()).ToArray();
        }

        /// <summary>
        /// Only the wheel type is sent for each wedge. Several wedges of the same wheel type
        /// produce repeated entries.
        /// </summary>
        private static IReadOnlyDictionary<string, string>[] GetCollectRequestContext(Modules.Wheels.Communication.Models.WonWedgeModel[] wonWedges)
        {
            return wonWedges.Select(w => new Dictionary<string, string>
            {
                ["wheelType"] = Modules.Wheels.Communication.Models.WheelTypeToStringMapping.GetString(w.WheelType),
            }.AsReadOnly()).ToArray();
        }

        private static async Task<IOperationResult<TModel>> CallAndConvertAsync<TResponse, TModel>(
            Execution.IExecutionStrategy<TResponse> executionStrategy,
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, TModel> modelFactory,
            CancellationToken cancellationToken)
        {
            var result = await executionStrategy.ExecuteAsync(executeFunc, cancellationToken);

            // The token is checked again after the await. A cancellation requested after the
            // strategy finished still discards the response without converting it.
            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<TModel>();
            }

            return new OperationResult<TModel>(modelFactory(result.Result));
        }
        
        private static async Task<IOperationResult<TModel>> CallAndTryConvertAsync<TResponse, TModel>(
            Execution.IExecutionStrategy<TResponse> executionStrategy,
            Func<Task<TResponse>> executeFunc,
            TryConvertFunc<TResponse, TModel> modelFactory,
            CancellationToken cancellationToken)
        {
            var result = await executionStrategy.ExecuteAsync(executeFunc, cancellationToken);

            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<TModel>();
            }

            // A false return from the converter is handled like cancellation: the result carries
            // no model and no error is raised.
            if (!modelFactory(result.Result, out var model))
            {
                return new OperationResult<TModel>();
            }

            return new OperationResult<TModel>(model);
        }

        private Execution.IExecutionStrategy<TResponse> CreateExecutionStrategyWithErrorPopup<TResponse>(
            int errorCode,
            BB.Controllers.IViewContext viewContext,
            CancellationToken token,
            string message = null)
        {
            // Chain order: the connection-lost rule is added before the recoverable-error rule.
            // message stays null except for collect.
            return _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token, message)
                .Build<TResponse>();
        }
        
        /// <summary>
        /// Func cannot declare an out parameter, so this delegate lets CallAndTryConvertAsync
        /// accept TryConvertSpinResult and TryConvertCollectResult.
        /// </summary>
        private delegate bool TryConvertFunc<in TResponse, TModel>(TResponse response, out TModel model);
    }
}
