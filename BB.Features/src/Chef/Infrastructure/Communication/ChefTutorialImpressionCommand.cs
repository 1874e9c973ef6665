/*
 * Sends a chef tutorial impression for the session's chef through the tutorial API, either as a
 * user-facing operation or as a silent background request. The async path shows the
 * connection-lost popup when offline, ignores 410 API errors, and shows an error popup for
 * recoverable failures. The other path uses a silent strategy that reports failures under a fixed
 * code, without UI. A new strategy builder is taken from the factory on each call.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using Core;
using Newtonsoft.Json;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <inheritdoc />
    internal class ChefTutorialImpressionCommand : IChefTutorialImpressionCommand
    {
        private readonly ChefSession _session;
        private readonly IChefTutorialApi _tutorialApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;


        /// <summary>
        /// Initializes a new instance of the <see cref="ChefTutorialImpressionCommand" /> class.
        /// </summary>
        /// <param name="session">A session.</param>
        /// <param name="tutorialApi">A tutorial api.</param>
        /// <param name="strategyBuilderFactory">A execution strategy builder factory.</param>
        public ChefTutorialImpressionCommand(ChefSession session, IChefTutorialApi tutorialApi, Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _session = session;
            _tutorialApi = tutorialApi;
            _strategyBuilderFactory = strategyBuilderFactory;
        }

        /// <inheritdoc />
        public async Task<IOperationResult> ExecuteAsync(string impression, IViewContext viewContext, CancellationToken token)
        {
            // The typed strategy result is returned as an untyped IOperationResult, because the
            // response DTO is not passed on to callers.
            return await _strategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefSendImpressionError, viewContext, token)
                .Build<TutorialImpressionResponseDto>()
                .ExecuteAsync(() => _tutorialApi.TutorialImpressionAsync(_session.Id, impression), token);
        }

        /// <inheritdoc />
        public void Execute(string impression, CancellationToken token)
        {
            // The returned task is not awaited, so the method returns at once; failures are left
            // to the silent strategy, and the message names the impression sent.
            _strategyBuilderFactory.Invoke()
                .ForSilentRequest(2225, $"Error during sending {impression} impression")
                .Build()
                .ExecuteAsync(() => _tutorialApi.TutorialImpressionAsync(_session.Id, impression), token);
        }
    }
}
