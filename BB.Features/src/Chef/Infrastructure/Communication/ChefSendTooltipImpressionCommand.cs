/*
 * Sends a tooltip impression for the current session as a silent request, tagged with code 2211
 * and a message that names the impression type; callers get no result and cannot cancel it.
 */
using System;
using System.Net.Http;
using System.Threading;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.ErrorHandling;
using Newtonsoft.Json;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <inheritdoc />
    internal class ChefSendTooltipImpressionCommand : IChefSendTooltipImpressionCommand
    {
        private readonly ChefSession _session;
        private readonly IChefApi _chefApi;
        /// <summary>
        /// This factory is invoked on every Execute call, not once in the constructor, so each
        /// impression starts from a fresh builder chain.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChefSendTooltipImpressionCommand" /> class.
        /// </summary>
        /// <param name="session">A session.</param>
        /// <param name="chefApi">A chef api.</param>
        /// <param name="strategyBuilderFactory">A execution strategy builder factory.</param>
        public ChefSendTooltipImpressionCommand(ChefSession session, IChefApi chefApi, Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _session = session;
            _chefApi = chefApi;
            _strategyBuilderFactory = strategyBuilderFactory;
        }

        /// <inheritdoc />
        public async void Execute(string impressionType)
        {
            // Execute is async void, so callers cannot await it or catch its exceptions. The
            // session Id is read when the strategy runs the lambda, not when Execute is called.
            await _strategyBuilderFactory.Invoke()
                .ForSilentRequest(2211, $"Error during tooltip impression of type {impressionType}")
                .Build()
                .ExecuteAsync(() => _chefApi.SendTooltipImpressionAsync(_session.Id, impressionType), CancellationToken.None);
        }
    }
}
