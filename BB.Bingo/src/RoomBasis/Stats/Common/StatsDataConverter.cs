/*
 * Builds a StatsInfoModel from the bingos-left percentage and critical amount of a stats DTO; the
 * DTO must be non-null.
 */
using BB.Bingo.RoomBasis.Stats.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal sealed class StatsDataConverter : IStatsDataConverter
    {
        public StatsInfoModel ToInfoModel(StatsDto dto) => new StatsInfoModel(dto.bingosLeftPercentage, dto.bingosLeftCriticalAmount);
    }
}
