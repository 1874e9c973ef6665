/*
 * Turns a pending round DTO into its model. The round id is copied unchanged. The round type
 * becomes Refund only for the exact, case-sensitive string "refund". Any other value, including
 * null, becomes RoundReport. The round event string is converted by
 * RoundEventUtils.ConvertRoundEvent.
 */
using BB.Features.CityDisconnect.Converters;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Communication.EndRound.Dto;

namespace BB.Features.Communication.EndRound.Converters
{
    public static class PendingResultModelExtensions
    {
        public static PendingResultModel ToModel(this PendingResultDto dto)
        {
            return new PendingResultModel
            {
                RoundId = dto.round_id,
                RoundType = dto.round_type == "refund" ? RoundResultType.Refund : RoundResultType.RoundReport,
                RoundEvent = RoundEventUtils.ConvertRoundEvent(dto.round_event),
            };
        }
    }
}
