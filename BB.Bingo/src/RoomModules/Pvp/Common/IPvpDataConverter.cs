/*
 * Converts Pvp transfer objects to module models: info and game data from the city DTO, game data
 * from update messages, and round rewards.
 */
using BB.Bingo.RoomModules.Pvp.Common.Models;
using BB.Features.Pvp.Common.Communication;
using BB.Features.Pvp.Core.Communication.Dtos;

namespace BB.Bingo.RoomModules.Pvp.Common
{
    internal interface IPvpDataConverter
    {
        PvpInfoModel ToInfoModel(CityPvpDto dto);
        PvpGameData ToGameData(CityPvpDto dto);
        PvpGameData ToGameData(PvpUpdatedDataDto dto);
        PvpRoundRewardsModel ToRoundRewardsModel(PvpRoomRoundRewardsDto dto);
    }
}
