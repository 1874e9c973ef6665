/*
 * Fetches the card discount DTO for a city id as a task.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;

namespace BB.Bingo.RoomModules.CardDiscount.Communication.Api
{
    interface ICardDiscountApi
    {
        Task<CardDiscountDto> GetCardDiscountAsync(int cityId);
    }
}
