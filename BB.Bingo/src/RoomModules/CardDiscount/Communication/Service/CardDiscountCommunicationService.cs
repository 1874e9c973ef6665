/*
 * Runs the card discount API call inside a network execution strategy, so failures reach the
 * player through the given view context. Each call builds a fresh strategy from the factory. It
 * adds the connection-lost step and then the recoverable-error popup step, and runs the API
 * request under the caller's token, returning the DTO inside an OperationResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.CardDiscount.Communication.Api;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Bingo.RoomModules.CardDiscount.Communication.Service
{
    internal class CardDiscountCommunicationService : ICardDiscountCommunicationService
    {
        /// <summary>
        /// Error code passed to the recoverable-error popup step for this request.
        /// </summary>
        private const int GetCardDiscountFailedErrorCode = 121000;

        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionFactory;
        private readonly ICardDiscountApi _cardDiscountApi;

        public CardDiscountCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionFactory,
            ICardDiscountApi cardDiscountApi)
        {
            _networkExecutionFactory = networkExecutionFactory;
            _cardDiscountApi = cardDiscountApi;
        }

        public Task<OperationResult<CardDiscountDto>> GetCardDiscountAsync(int cityId, IViewContext viewContext, CancellationToken token)
        {
            return _networkExecutionFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(GetCardDiscountFailedErrorCode, viewContext, token)
                .Build<CardDiscountDto>()
                .ExecuteAsync(() => _cardDiscountApi.GetCardDiscountAsync(cityId), token);
        }
    }
}
