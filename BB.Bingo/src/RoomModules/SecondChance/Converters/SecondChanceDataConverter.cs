/*
 * Maps the second-chance DTO into a SecondChanceModel, reading every value from
 * second_chance_data. Callers must make sure that part is non-null, as SecondChanceInfoProvider
 * does before calling.
 */
using BB.Bingo.RoomModules.SecondChance.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.SecondChance.Converters
{
    internal static class SecondChanceDataConverter
    {
        public static SecondChanceModel ToModel(this SecondChanceDto dto)
        {
            return new SecondChanceModel
                   {
                       IsPurchaseAvailable = dto.second_chance_data.enable_second_chance_purchase,
                       HasBadgeInfo  = dto.second_chance_data.cards_left > 0 && dto.second_chance_data.item_id != 0,
                       ItemId  = dto.second_chance_data.item_id,
                       CardsLeft  = dto.second_chance_data.cards_left,
                       NumberShadowCards = dto.second_chance_data.number_shadow_cards,
                   };
        }
    }
}
