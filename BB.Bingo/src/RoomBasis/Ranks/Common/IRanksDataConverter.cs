/*
 * Converts a ranks DTO into the ranks info model.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal interface IRanksDataConverter
    {
        RanksInfoModel ToInfoModel(RanksDto dto);
    }
}
