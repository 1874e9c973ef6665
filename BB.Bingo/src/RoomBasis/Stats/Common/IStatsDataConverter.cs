/*
 * Converts a non-null stats DTO into a non-null stats info model.
 */
using JetBrains.Annotations;
using BB.Bingo.RoomBasis.Stats.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal interface IStatsDataConverter
    {
        [NotNull]
        StatsInfoModel ToInfoModel([NotNull] StatsDto dto);
    }
}
