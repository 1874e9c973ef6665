/*
 * Maps the server's fast-forward DTO field by field onto the client-side FastForwardInfoModel.
 */
using BB.Bingo.RoomBasis.RoundSummary.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryDataConverter : IRoundSummaryDataConverter
    {
        public FastForwardInfoModel ToFastForwardInfoModel(FastForwardDto dto)
            => new FastForwardInfoModel(dto.type, dto.isTurnedOn, dto.speedScale);
    }
}
