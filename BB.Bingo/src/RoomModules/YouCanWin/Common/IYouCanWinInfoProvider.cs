/*
 * Module and skin info provider exposing a read-only YouCanWin info model and a settable config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.YouCanWin.Common.Models;

namespace BB.Bingo.RoomModules.YouCanWin.Common;

internal interface IYouCanWinInfoProvider : IModuleInfoProvider, ISkinInfoProvider
{
    YouCanWinInfoModel InfoModel { get; }
    YouCanWinConfig Config { get; set; }
}
