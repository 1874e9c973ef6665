using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Craft.Common
{
    /// <summary>
    /// Builds the craft models from the room's module data (as ColoringDataConverter does): the
    /// event from its game data, the round from its inventory, round result and card items.
    /// </summary>
    internal class CraftDataConverter : ICraftDataConverter
    {
        public CraftInfoModel ToInfoModel(CraftCityDto cityDto)
        {
            var gameData = cityDto.gameData;
            // No expiration time means no time limit.
            return new CraftInfoModel(gameData.gameId, gameData.themeName, gameData.expirationTime?.ToDateTime());
        }

        public CraftRoundModel ToRoundModel(CraftCityDto cityDto)
        {
            return new CraftRoundModel(
                cityDto.itemsOnCards.ToRoundItemsModels(),
                cityDto.inventory?.eventSymbolsBalance ?? 0,
                cityDto.inventory?.marketSymbolsBalance ?? 0,
                cityDto.roundResult?.totalWonSymbols ?? 0);
        }
    }
}
