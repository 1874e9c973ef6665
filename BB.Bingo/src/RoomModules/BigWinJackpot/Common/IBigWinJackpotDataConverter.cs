/*
 * Maps big-win jackpot DTOs to models: the module DTO to the info model, update data to an
 * indicator model, and win data to a win model.
 */
using BB.Bingo.RoomModules.BigWinJackpot.Common.Dto;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    interface IBigWinJackpotDataConverter
    {
        BigWinJackpotInfoModel ToInfoModel(BigWinJackpotDto dto);
        BigWinJackpotIndicatorModel ToBigWinJackpotIndicatorModel(BigWinJackpotUpdateDataDto dto);
        BigWinJackpotWinModel ToBigWinJackpotWinModel(BigWinJackpotWinDataDto dto);
    }
}
