/*
 * Maps the server ball caller DTO to the module's info model, keeping only the skin name.
 */
using BB.Bingo.RoomModules.BallCaller.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal class BallCallerDataConverter : IBallCallerDataConverter
    {
        public BallCallerInfoModel ToInfoModel(BallCallerDto dto)
        {
            return new BallCallerInfoModel(dto.skinName);
        }
    }
}
