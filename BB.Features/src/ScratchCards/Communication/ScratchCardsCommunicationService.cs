/*
 * Each of the five public methods gets a new execution strategy from the injected factory, sets
 * how failures are shown, and runs one API call through it. Four of them send the reply through
 * the shared helper, which converts it to a model. GetDataAsync, SpendPointsAsync and
 * ProcessTutorialImpressionAsync take a view context so popups can appear, and each sets a 410
 * filter. ProcessCloseGameAsync and UpdateDataAsync use ForSilentRequest instead. The only shared
 * state is the three readonly dependencies set in the constructor.
 */
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.ScratchCards.Common;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ScratchCards.Communication
{
    /// <summary>
    /// Wraps each API call in a network strategy that decides on popups, ignored errors and silent
    /// handling, and turns replies into models.
    /// </summary>
    internal class ScratchCardsCommunicationService : IScratchCardsCommunicationService
    {
        private readonly IScratchCardsApi _api;
        private readonly IScratchCardsDataConverter _dataConverter;
        /// <summary>
        /// Invoked once per call, so each request configures a builder of its own rather than
        /// sharing one.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;

        public ScratchCardsCommunicationService(IScratchCardsApi api, IScratchCardsDataConverter dataConverter, Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _api = api;
            _dataConverter = dataConverter;
            _strategyBuilderFactory = strategyBuilderFactory;
        }

        public Task<OperationResult<ScratchCardsModel>> GetDataAsync(int challengeId, IViewContext viewContext, CancellationToken token)
        {
            return _strategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<global::ApiCommunication.Exceptions.ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(100401, viewContext, token)
                .Build<ScratchCardsModel>()
                .ExecuteAsync(() =>
                    {
                        // The inner lambda delays the API call until the strategy runs it.
                        // ToChallengeModel is passed as a method group and applied only after the
                        // reply arrives.
                        return MakeRequestAndConvertAsync<ScratchCardsGetDataResponse, ScratchCardsModel>(
                            () => _api.GetDataAsync(challengeId),
                            _dataConverter.ToChallengeModel);
                    },
                    token);
        }

        public Task<OperationResult<ScratchCardsSpendModel>> SpendPointsAsync(int challengeId, int cardNumber, IViewContext viewContext, CancellationToken token)
        {
            return _strategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<global::ApiCommunication.Exceptions.ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(100402, viewContext, token)
                .Build<ScratchCardsSpendModel>()
                .ExecuteAsync(() =>
                    {
                        // challengeId and cardNumber go to the API as given; no range check is
                        // made here.
                        return MakeRequestAndConvertAsync<ScratchCardsSpendResponse, ScratchCardsSpendModel>(
                           () => _api.SpendAsync(challengeId, cardNumber),
                            _dataConverter.ToSpendModel);
                    },
                    token);
        }

        /// <summary>
        /// Built without a model type; only success or failure is reported.
        /// </summary>
        public Task<IOperationResult> ProcessTutorialImpressionAsync(int challengeId, IViewContext viewContext, CancellationToken token)
        {
            return _strategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<global::ApiCommunication.Exceptions.ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(100403, viewContext, token)
                .Build()
                .ExecuteAsync(() =>
                    {
                        // The API task is returned directly, with no conversion step, so this call
                        // can never raise ScratchCardsConvertModelException.
                        return _api.SendTutorialImpressionAsync(challengeId);
                    },
                    token);
        }

        public Task<OperationResult<IReadOnlyCollection<FeatureModel>>> ProcessCloseGameAsync(int challengeId, CancellationToken token)
        {
            // Closing is silent: no connection-lost or error popup, and no view context is needed.
            return _strategyBuilderFactory.Invoke()
                .ForSilentRequest(100404)
                .Build<IReadOnlyCollection<FeatureModel>>()
                .ExecuteAsync(() =>
                    {
                        return MakeRequestAndConvertAsync<ScratchCardsCloseResponse, IReadOnlyCollection<FeatureModel>>(
                            () => _api.ProcessCloseGameAsync(challengeId),
                            m => _dataConverter.ToFeatureModels(m.features));
                    },
                    token);
        }

        /// <summary>
        /// Background refresh: same RPC as GetDataAsync but silent and with ignoreFeatures set to
        /// true.
        /// </summary>
        public Task<OperationResult<ScratchCardsModel>> UpdateDataAsync(int challengeId, CancellationToken token)
        {
            return _strategyBuilderFactory.Invoke()
                .ForSilentRequest(100401)
                .Build<ScratchCardsModel>()
                .ExecuteAsync(() =>
                    {
                        return MakeRequestAndConvertAsync<ScratchCardsGetDataResponse, ScratchCardsModel>(
                            () => _api.GetDataAsync(challengeId, true),
                            _dataConverter.ToChallengeModel);
                    },
                    token);
        }

        /// <summary>
        /// Network errors from the request pass through unchanged; only a failure in conversion is
        /// wrapped, so the two cases stay distinct.
        /// </summary>
        private static async Task<TModel> MakeRequestAndConvertAsync<TDto, TModel>(Func<Task<TDto>> taskFunc, Func<TDto, TModel> convertFunc)
        {
            // The await sits outside the try block. A request exception, such as an
            // ApiResponseException with code 410, therefore reaches the strategy as its original
            // type, where the IgnoreIf predicates can still match it.
            var response = await taskFunc();
            try
            {
                // Conversion runs synchronously on the awaited reply. Anything the converter
                // throws, including on a null reply, ends up in the catch below.
                return convertFunc(response);
            }
            catch (Exception e)
            {
                // The message names both the DTO and the model type, and the first error is kept
                // as the inner exception.
                throw new ScratchCardsConvertModelException($"Error during converting from {typeof(TDto)} into {typeof(TModel)}", e);
            }
        }
    }
}
