/*
 * Module and skin info for bingo patterns: the info model, the pattern array and a settable
 * config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
    interface IBingoPatternsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        public BingoPatternsInfoModel InfoModel { get; }
        public BingoPatternModel[] Patterns { get; }
        public BingoPatternsConfig Config { get; set; }
    }
}
