/*
 * Fetches piggy data from the server through a network execution strategy and publishes the result
 * on PiggyEventsAggregator. ExecuteAsync is the interactive path: it may show connection-lost or
 * error popups in the given view context, and it raises DataUpdateFailed when the request does not
 * complete. ExecuteSilentAsync uses the silent-request strategy and, on failure, only returns
 * Cancelled without raising any failure event. On success both paths raise NewDataReceived with
 * piggyInfo, then NewFeatureReceived with the feature.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using Core;
using Newtonsoft.Json;

namespace BB.Features.Piggy.Common.Communication
{
    internal class GetPiggyDataCommand : IGetPiggyDataCommand
    {
        private readonly IPiggyApi _piggyApi;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;

        public GetPiggyDataCommand(IPiggyApi piggyApi,PiggyEventsAggregator eventsAggregator,
            Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _piggyApi = piggyApi;
            _eventsAggregator = eventsAggregator;
            _strategyBuilderFactory = strategyBuilderFactory;
        }

        public async Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // A fresh builder comes from the factory on each call; an ApiResponseException whose
            // ErrorCode is 410 is matched by the IgnoreIf filter, which sits ahead of the
            // error-popup step.
            var result = await _strategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(70001, viewContext, token)
                .Build<GetPiggyDataResponseDto>()
                .ExecuteAsync(() => _piggyApi.GetPiggyDataAsync(), token);

            if (result.IsCompleted)
            {
                _eventsAggregator.NewDataReceived.Raise(result.Result.piggyInfo);
                _eventsAggregator.NewFeatureReceived.Raise(result.Result.feature);
                return OperationResult.Completed;
            }
            
            // Any result that is not completed reaches this point and is reported as Cancelled
            // after the failure event.
            _eventsAggregator.DataUpdateFailed.Raise();
            return OperationResult.Cancelled;
        }

        public async Task<IOperationResult> ExecuteSilentAsync(CancellationToken token)
        {
            var result = await _strategyBuilderFactory()
                .ForSilentRequest(70001)
                .Build<GetPiggyDataResponseDto>()
                .ExecuteAsync(() => _piggyApi.GetPiggyDataAsync(), token);

            if (result.IsCompleted)
            {
                _eventsAggregator.NewDataReceived.Raise(result.Result.piggyInfo);
                _eventsAggregator.NewFeatureReceived.Raise(result.Result.feature);
                return OperationResult.Completed;
            }
            
            return OperationResult.Cancelled;
        }
    }
}
