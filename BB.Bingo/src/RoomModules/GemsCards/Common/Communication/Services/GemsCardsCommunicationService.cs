/*
 * Wraps each Gems API call in a network execution strategy that can show a connection-lost popup
 * or an error popup through the given view context. The result comes back as an OperationResult
 * instead of a raw task of the response. A new strategy is built for every call, so separate
 * requests keep no shared strategy state.
 */
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Api;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Controllers;
using BB.Features.ErrorHandling;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable 8618

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Services
{
    internal class GemsCardsCommunicationService : IGemsCardsCommunicationService
    {
        private readonly IGemsCardsApi _gemsCardsApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;

        public GemsCardsCommunicationService(
            IGemsCardsApi gemsCardsApi, 
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory)
        {
            _gemsCardsApi = gemsCardsApi;
            _executionStrategyFactory = executionStrategyFactory;
        }

        public Task<OperationResult<SelectGemsCardsMinigameResponse>> SelectMinigameAsync(int cityId, IViewContext viewContext, CancellationToken token)
        {
            return WrapRequestAsync(() => _gemsCardsApi.SelectMinigameAsync(cityId), viewContext, token);
        }

        public Task<OperationResult<PurchaseMinigameCardResponse>> PurchaseMinigameCardAsync(int cardId, IViewContext viewContext, CancellationToken token)
        {
            return WrapRequestAsync(() => _gemsCardsApi.PurchaseMinigameCardAsync(cardId), viewContext, token);
        }

        private Task<OperationResult<T>> WrapRequestAsync<T>(Func<Task<T>> request, IViewContext viewContext, CancellationToken token)
        {
            // Invoking the factory here gives each request its own builder, so options set for one
            // call do not reach another.
            return _executionStrategyFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(30013, viewContext, token)
                .Build<T>()
                .ExecuteAsync(request, token);
        }
    }
}
