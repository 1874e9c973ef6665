/*
 * Wraps both dice meta API calls in a network execution strategy. The strategy shows a
 * connection-lost popup when there is no internet, and an error popup carrying a call-specific
 * error code on recoverable exceptions. It returns the outcome as an OperationResult. A fresh
 * strategy builder is taken from the factory on every call, and the challenge id comes from the
 * scoped info provider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Features.ErrorHandling;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    internal class DiceMetaCommunicationService : IDiceMetaCommunicationService
    {
        private readonly IDiceMetaApi _diceMetaApi;

        private readonly Func<INetworkExecutionStrategyBuilder>
            _executionStrategyBuilderFactory;

        private readonly IDiceMetaInfoProvider _diceMetaInfoProvider;

        public DiceMetaCommunicationService(
            IDiceMetaApi diceMetaApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IDiceMetaInfoProvider diceMetaInfoProvider)
        {
            _diceMetaApi = diceMetaApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _diceMetaInfoProvider = diceMetaInfoProvider;
        }

        public Task<OperationResult<GetDiceMetaDataResponse>> RequestDiceMetaDataAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            // The API call is given as a lambda, so the strategy controls when it runs.
            // MetaChallengeId is therefore read at execution time, not when this method is
            // entered.
            return _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.DiceMetaChallengeGetDataError, viewContext, token)
                .Build<GetDiceMetaDataResponse>()
                .ExecuteAsync(() =>
                    _diceMetaApi.GetDataAsync(_diceMetaInfoProvider
                        .MetaChallengeId), token);
        }

        public Task<OperationResult<GetThrownDiceResultResponse>> RequestThrownDiceResultAsync(
            bool autoRoll,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Same chain as the data request, but it reports errors with the throw-specific code
            // and passes the captured autoRoll flag through to the API.
            return _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.DiceMetaChallengeGetThrowDiceResultError, viewContext, token)
                .Build<GetThrownDiceResultResponse>()
                .ExecuteAsync(() =>
                    _diceMetaApi.GetThrownDiceResultAsync(
                        _diceMetaInfoProvider.MetaChallengeId, autoRoll), token);
        }
    }
}
