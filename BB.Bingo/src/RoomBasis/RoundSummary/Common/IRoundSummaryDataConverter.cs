/*
 * Converts a fast forward DTO into the fast forward info model.
 */
using BB.Bingo.RoomBasis.RoundSummary.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal interface IRoundSummaryDataConverter
    {
        FastForwardInfoModel ToFastForwardInfoModel(FastForwardDto dto);
    }
}
