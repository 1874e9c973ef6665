/*
 * Reports to the server which history rack is shown, through the rack API. Each call runs through
 * one network execution strategy, which the constructor builds once with IgnoreIf<AppException>().
 */
using System.Threading;
using Core;
using Core.Utils;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Api;
using BB.Execution;
using BB.Features.ErrorHandling;

namespace BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services
{
    internal class HistoryRackCommunicationService : IHistoryRackCommunicationService
    {
        private readonly IHistoryRackApi _api;
        private readonly IExecutionStrategy _strategy;

        public HistoryRackCommunicationService(IHistoryRackApi api, INetworkExecutionStrategyBuilder builder)
        {
            _api = api;
            _strategy = builder
               .IgnoreIf<AppException>()
               .Build();
        }

        public void SendHistoryRackState(bool isBallsRackShowed, bool isCollectionRackShowed)
        {
            // The task is not awaited, so the caller returns before the request finishes;
            // AvoidUnobserved is applied to the task instead.
            _strategy.ExecuteAsync(() => _api.SendHistoryRackStateAsync(isBallsRackShowed, isCollectionRackShowed), CancellationToken.None).AvoidUnobserved();
        }
    }
}
