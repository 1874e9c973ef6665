/*
 * Wraps the fast-forward switch API call in a network execution strategy. The strategy is built
 * once per service with a silent-request setup. Every send then runs the API call through that
 * strategy with the caller's cancellation token.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Api;
using BB.Execution;
using BB.Features.ErrorHandling;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Services
{
    internal class RoundSummaryCommunicationService : IRoundSummaryCommunicationService
    {
        private readonly IRoundSummaryApi _api;
        private readonly IExecutionStrategy _strategy;

        public RoundSummaryCommunicationService(
            IRoundSummaryApi api,
            INetworkExecutionStrategyBuilder builder)
        {
            _api = api;
            // Built once in the constructor, so all sends share the same execution strategy.
            _strategy = builder
                .ForSilentRequest(30039)
                .Build();
        }

        public async Task SendFastForwardSwitchStateAsync(int cityId, bool isTurnedOn, CancellationToken token)
        {
            // ConfigureAwait(false) lets the continuation resume off the caller's synchronization
            // context; the token is handed to the strategy rather than to the API call.
            await _strategy
				.ExecuteAsync(() => _api.SendFastForwardSwitchedStateAsync(cityId, isTurnedOn), token)
				.ConfigureAwait(false);
        }
    }
}
