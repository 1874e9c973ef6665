/*
 * Sends the IDFA tracking status to the server through a silent-request execution strategy, which
 * is built once in the constructor. The status enum is converted by ToReliableString, and the
 * strategy runs the API call under the caller's token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.Idfa.Communication;

namespace BB.Features.Idfa.Commands
{
    internal class UpdateIdfaStatusCommand : IUpdateIdfaStatusCommand
    {
        private readonly IIdfaApi _idfaApi;
        private readonly IExecutionStrategy _strategy;

        public UpdateIdfaStatusCommand(INetworkExecutionStrategyBuilder executionStrategyBuilder, IIdfaApi idfaApi)
        {
            _idfaApi = idfaApi;
            _strategy = executionStrategyBuilder
                .ForSilentRequest(2800)
                .Build();
        }

        public Task ExecuteAsync(IdfaTrackingStatus status, CancellationToken token)
        {
            // The lambda defers the API call so the strategy decides when to invoke it. An
            // unrecognized status therefore throws from ToReliableString inside that lambda, not
            // here.
            return _strategy.ExecuteAsync(() => _idfaApi.UpdateIdfaTrackingStatusAsync(status.ToReliableString()), token);
        }
    }
}
