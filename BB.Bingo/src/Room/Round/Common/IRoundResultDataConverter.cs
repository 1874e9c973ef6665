/*
 * Converts a RoundRewardsDto into a BBRewardSummaryDataModel in one synchronous call.
 */
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.Communication.EndRound.Dto;

namespace BB.Bingo.Room.Round.Common
{
    internal interface IRoundResultDataConverter
    {
        BBRewardSummaryDataModel ConvertToModel(RoundRewardsDto dto);
    }
}
