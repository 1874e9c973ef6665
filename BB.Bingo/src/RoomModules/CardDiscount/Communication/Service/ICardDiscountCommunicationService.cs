/*
 * Gets the card discount for a city id with a view context and cancellation token, returning an
 * OperationResult around the DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;
using Core;

namespace BB.Bingo.RoomModules.CardDiscount.Communication.Service
{
    interface ICardDiscountCommunicationService
    {
        Task<OperationResult<CardDiscountDto>> GetCardDiscountAsync(int cityId, IViewContext viewContext,
            CancellationToken token);
    }
}
