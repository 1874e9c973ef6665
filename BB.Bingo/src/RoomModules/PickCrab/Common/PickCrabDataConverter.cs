/*
 * Maps a PickCrab DTO into two models. The info model gets the game id, theme and expiration, and
 * the round model gets the card items, the inventory balance and the round result.
 */
using BB.Bingo.RoomModules.PickCrab.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.MonosyneExt;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal class PickCrabDataConverter : IPickCrabDataConverter
    {
        public PickCrabInfoModel ToInfoModel(PickCrabDto dto)
        {
            var gameId = dto.gameData.gameId;
            var themeName = dto.gameData.themeName;
            // A missing expirationTime gives a null end time, which means the info model never
            // expires.
            var endTime = dto.gameData.expirationTime?.ToDateTime();

            return new PickCrabInfoModel(gameId, themeName, endTime);
        }

        public PickCrabRoundModel ToRoundModel(PickCrabDto dto)
        {
            var itemsModels = RoundItemsModelConverter.ToRoundItemsModels(dto.itemsOnCards);

            return new PickCrabRoundModel(
                itemsModels,
                dto.inventory.eventSymbolsBalance,
                dto.roundResult?.totalWonSymbols ?? 0
            );
        }
    }
}
