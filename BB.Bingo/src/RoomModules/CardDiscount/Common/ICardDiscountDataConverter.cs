/*
 * Converts the card discount DTO into the card discount info model.
 */
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount;

namespace BB.Bingo.RoomModules.CardDiscount.Common
{
    interface ICardDiscountDataConverter
    {
        CardDiscountInfoModel ToCardDiscountInfoModel(CardDiscountDto dto);
    }
}
