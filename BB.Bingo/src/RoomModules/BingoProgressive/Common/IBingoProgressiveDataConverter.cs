/*
 * Maps one BingoProgressiveDto into two separate models, general info and per-round data, through
 * independent calls.
 */
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal interface IBingoProgressiveDataConverter
    {
        BingoProgressiveInfoModel ToInfoModel(BingoProgressiveDto dto);
        BingoProgressiveRoundModel ToRoundModel(BingoProgressiveDto dto);
    }
}
