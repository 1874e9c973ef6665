/*
 * Module info provider that also exposes the ranks info model.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal interface IRanksInfoProvider : IModuleInfoProvider
    {
        RanksInfoModel InfoModel { get; }
    }
}
