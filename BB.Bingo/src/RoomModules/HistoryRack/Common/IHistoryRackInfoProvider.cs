/*
 * Module info provider that also exposes the history rack info model.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HistoryRack.Common.Models;

namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    interface IHistoryRackInfoProvider : IModuleInfoProvider
    {
        HistoryRackInfoModel InfoModel { get; }
    }
}
