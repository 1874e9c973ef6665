using LORNEREX.Bingo.Room.Modules.Common;
using LORNEREX.Bingo.RoomModules.WinningPattern.Common.Models;

namespace LORNEREX.Bingo.RoomModules.WinningPattern.Common
{
    /// <summary>
    /// Exposes the winning-pattern info model next to module and skin info, for consumers that need
    /// all three.
    /// </summary>
    internal interface IWinningPatternInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        WinningPatternInfoModel InfoModel { get; }
    }
}
