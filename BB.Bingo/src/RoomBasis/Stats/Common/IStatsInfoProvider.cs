/*
 * Module info provider that also exposes the stats info model.
 */
using BB.Bingo.RoomBasis.Stats.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal interface IStatsInfoProvider : IModuleInfoProvider
    {
        StatsInfoModel InfoModel { get; }
    }
}
