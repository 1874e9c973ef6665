/*
 * Converter contract that builds the history rack info model from its authentication DTO.
 */
using BB.Bingo.RoomModules.HistoryRack.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    interface IHistoryRackDataConverter
    {
        HistoryRackInfoModel ToInfoModel(HistoryRackDto dto);
    }
}
