/*
 * Module info provider that also exposes the highlight-winning-pattern info model.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common
{
    interface IHighlightWinningPatternInfoProvider : IModuleInfoProvider
    {
        HighlightWinningPatternInfoModel InfoModel { get; }
    }
}
