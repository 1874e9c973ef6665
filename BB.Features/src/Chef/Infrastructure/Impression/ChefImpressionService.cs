/*
 * Sends one impression to the chef API for the current session as a silent network request. Each
 * call builds a fresh execution strategy from the factory and gives it a fixed log severity and an
 * error message that names the impression. The strategy then runs the API call under the given
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;

namespace BB.Features.Chef.Infrastructure.Impression
{
    internal class ChefImpressionService : IChefImpressionService
    {
        /// <summary>
        /// Passed to the silent-request strategy as the severity for logging failures of this call.
        /// </summary>
        private const int ExceptionLogSeverity = 2225;

        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _chefSession;

        public ChefImpressionService(
            // ReSharper disable once SuggestBaseTypeForParameter
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefApi chefApi,
            ChefSession chefSession)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _chefSession = chefSession;
        }

        public Task SendImpressionAsync(ChefImpressionDto impression, CancellationToken token)
        {
            return _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(ExceptionLogSeverity, $"Error during sending {impression.name} impression")
                .Build()
                .ExecuteAsync(() => _chefApi.SendImpressionAsync(
                        _chefSession.Id,
                        new[] {impression}),
                    token);
        }
    }
}
