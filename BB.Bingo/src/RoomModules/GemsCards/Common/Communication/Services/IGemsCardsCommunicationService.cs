/*
 * Offers the same two operations as the Gems cards API. Here each result is wrapped in an
 * OperationResult, and each call also takes a view context and a cancellation token.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Controllers;
using Core;
using System.Threading;

namespace BB.Bingo.RoomModules.GemsCards.Common.Communication.Services
{
    interface IGemsCardsCommunicationService
    {
        Task<OperationResult<SelectGemsCardsMinigameResponse>> SelectMinigameAsync(int cityId, IViewContext viewContext, CancellationToken token); 
        Task<OperationResult<PurchaseMinigameCardResponse>> PurchaseMinigameCardAsync(int cardId, IViewContext viewContext, CancellationToken token);
    }
}
