/*
 * Copies each field of a RoundUserResultDto into a RoundUserResult; the raw ts goes in as the
 * timestamp the model converts to a DateTime.
 */
using BB.Features.RoundMetrics.Common.Communication.Dtos;
using BB.Features.RoundMetrics.Models;

namespace BB.Features.RoundMetrics.Infrastructure
{
    public class RoundMetricsDataConverter: IRoundMetricsDataConverter
    {
        public RoundUserResult ToRoundUserResult(RoundUserResultDto dto)
        {
            return new RoundUserResult(dto.userId, dto.cityId, dto.ts, dto.playerRoundId, dto.sessionId, dto.@event);
        }
    }
}
