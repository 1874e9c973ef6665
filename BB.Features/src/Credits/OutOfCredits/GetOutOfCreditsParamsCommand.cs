/*
 * Asks the server how to react to a lack of credits and turns the reply into an
 * OutOfCreditsHandlingParams decision. The checks run in order: cancellation, then the piggy flag,
 * then any offers, and otherwise the store.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Credits.OutOfCredits.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Utils;
using Core;

namespace BB.Features.Credits.OutOfCredits
{
    internal class GetOutOfCreditsParamsCommand : IGetOutOfCreditsParamsCommand
    {
        private readonly IErrorHandler _errorHandler;
        private readonly IFeatureFactory _featureFactory;
        private readonly IOutOfCreditsApi _outOfCreditsApi;
        private readonly INetworkExecutionStrategyBuilder _strategyBuilder;

        public GetOutOfCreditsParamsCommand(
            IErrorHandler errorHandler,
            IFeatureFactory featureFactory,
            IOutOfCreditsApi outOfCreditsApi,
            Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
            _errorHandler = errorHandler;
            _featureFactory = featureFactory;
            _outOfCreditsApi = outOfCreditsApi;
            // The factory is called only once, so every ExecuteAsync call reuses the same strategy
            // builder.
            _strategyBuilder = strategyBuilderFactory();
        }

        public async Task<OutOfCreditsHandlingParams> ExecuteAsync(OutOfCreditsParams parameters, IViewContext viewContext, CancellationToken token)
        {
            OperationResult<OutOfCreditsResponseDto> operation = await _strategyBuilder
                .ExecuteIf<AppException>(19300, _ =>
                {
                    return Task.CompletedTask;
                })
                .Build<OutOfCreditsResponseDto>()
                .ExecuteAsync(() => _outOfCreditsApi.SendOutOfCreditsAsync(parameters), token);

            // A cancelled caller token means nothing is handled. A cancelled operation whose token
            // is still live falls back to the store.
            if (operation.IsCancelled) return token.IsCancellationRequested
                ? OutOfCreditsHandlingParams.DoNotHandle()
                : OutOfCreditsHandlingParams.HandleWithStore();

            // showPiggy is checked before offers, so a reply carrying both opens only the piggy.
            if(operation.Result.showPiggy) return OutOfCreditsHandlingParams.HandleWithPiggy();
            // Select is deferred, so _featureFactory.Create runs each time the sequence is
            // enumerated. Passing true keeps the store as a fallback.
            if (!operation.Result.offers.IsNullOrEmpty())
                return OutOfCreditsHandlingParams.HandleWithFeatures(
                    operation.Result.offers.Select(f => _featureFactory.Create(f)),
                    true);

            return OutOfCreditsHandlingParams.HandleWithStore();
        }
    }
}
