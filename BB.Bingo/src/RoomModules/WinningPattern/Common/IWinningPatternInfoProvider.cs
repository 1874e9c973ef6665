/*
 * Exposes the winning-pattern info model alongside the module and skin info contracts it inherits.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WinningPattern.Common.Models;

namespace BB.Bingo.RoomModules.WinningPattern.Common
{
    internal interface IWinningPatternInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        WinningPatternInfoModel InfoModel { get; }
    }
}
