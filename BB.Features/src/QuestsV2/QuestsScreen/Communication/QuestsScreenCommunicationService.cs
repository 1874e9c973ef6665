/*
 * Wraps the quests screen API calls in a silent network execution strategy and turns their
 * responses into screen models. Both public calls go through one helper. The helper runs the
 * request with its own error code, returns an empty result on cancellation, and otherwise converts
 * the response. If the converter returns null, the caller receives an empty OperationResult, so a
 * success never holds a null model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.QuestsV2.QuestsScreen.Communication.Contract;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen.Communication
{
    internal class QuestsScreenCommunicationService : IQuestsScreenCommunicationService
    {
        /// <summary>
        /// Held as a factory rather than a single builder, so each call configures a fresh builder.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IQuestsScreenApi _api;
        private readonly IQuestsScreenConverter _converter;

        public QuestsScreenCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IQuestsScreenApi api,
            IQuestsScreenConverter converter)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _api = api;
            _converter = converter;
        }

        public Task<OperationResult<QuestsScreenViewConfigModel>> GetScreenViewConfigAsync(CancellationToken token)
        {
            // The view config call and the daily tab call each pass a distinct error code to the
            // silent request strategy.
            return CallAndConvertAsync(
                executeFunc: () => _api.GetScreenViewConfigAsync(token),
                modelFactory: r => _converter.ConvertToViewConfigModel(r),
                errorCode: 16621,
                cancellationToken: token);
        }

        public Task<OperationResult<DailyTabModel>> GetDailyTabDataAsync(CancellationToken token)
        {
            return CallAndConvertAsync(
                executeFunc: () => _api.GetDailyTabDataAsync(token),
                modelFactory: r => _converter.ConvertToDailyTabModel(r),
                errorCode: 16622,
                cancellationToken: token);
        }

        private async Task<OperationResult<TModel>> CallAndConvertAsync<TResponse, TModel>(
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, TModel> modelFactory,
            int errorCode,
            CancellationToken cancellationToken)
            where TModel : class
        {
            // A new builder is taken for each call, configured as a silent request with this
            // call's error code, built for the response type, then run with the API delegate.
            OperationResult<TResponse> result = await _networkExecutionStrategyBuilderFactory()
               .ForSilentRequest(errorCode)
               .Build<TResponse>()
               .ExecuteAsync(executeFunc, cancellationToken);

            // Both the result flag and the token are checked, so a cancellation that arrives after
            // the request finished still skips conversion.
            if (result.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<TModel>();
            }

            // The converter may return null; the view config converter does so when quests are
            // unavailable. That null becomes an empty result rather than a success.
            TModel safeModel = modelFactory(result.Result);

            return safeModel != null
                ? new OperationResult<TModel>(safeModel)
                : new OperationResult<TModel>();
        }
    }
}
