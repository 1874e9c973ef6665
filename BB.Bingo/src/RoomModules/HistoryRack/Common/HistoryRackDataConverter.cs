/*
 * Copies the two visibility flags of a history rack DTO one-to-one into a new
 * HistoryRackInfoModel.
 */
using BB.Bingo.RoomModules.HistoryRack.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    internal class HistoryRackDataConverter : IHistoryRackDataConverter
    {
        public HistoryRackInfoModel ToInfoModel(HistoryRackDto dto)
        {          
            return new HistoryRackInfoModel(dto.isBallsRackShowed, dto.isCollectionRackShowed);
        }      
    }
}
