/*
 * Converts a Bingo90Dto into a Bingo90InfoModel in one synchronous call.
 */
using BB.Bingo.RoomBasis.Bingo90.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal interface IBingo90DataConverter
    {
        Bingo90InfoModel ToInfoModel(Bingo90Dto dto);
    }
}
