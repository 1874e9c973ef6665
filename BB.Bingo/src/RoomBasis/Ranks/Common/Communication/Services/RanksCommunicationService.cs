/*
 * Reports whether the rank list is collapsed by running the API call through an execution strategy
 * built once in the constructor, returning before the call completes.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Communication.Api;
using BB.Execution;
using BB.Features.ErrorHandling;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomBasis.Ranks.Common.Communication.Services
{
    /// <summary>
    /// Sends rank list settings to the server without waiting and without raising to the caller.
    /// </summary>
    internal class RanksCommunicationService : IRanksCommunicationService
    {
        private readonly IRanksApi _api;
        private readonly IExecutionStrategy _strategy;

        public RanksCommunicationService(
            IRanksApi api,
            INetworkExecutionStrategyBuilder builder)
        {
            _api = api;

            // Configured with an AppException ignore rule, then reused for every send.
            _strategy = builder
                .IgnoreIf<AppException>(null)
                .Build();
        }

        public void SendRankState(bool isRankListCollapsed)
        {
            // CancellationToken.None means a started send cannot be cancelled from here, and the
            // task is never awaited.
            _strategy
                .ExecuteAsync(
                    () => _api.SendRankStateAsync(isRankListCollapsed),
                    System.Threading.CancellationToken.None
                )
                .AvoidUnobserved();
        }
    }
}
