/*
 * Extends the module and skin info providers with the current info and round models and a
 * first-milestone flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;

namespace BB.Bingo.RoomModules.BingoProgressive.Common
{
    internal interface IBingoProgressiveInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        BingoProgressiveInfoModel InfoModel { get; }
        BingoProgressiveRoundModel RoundModel { get; }
        bool IsFirstMilestoneReached { get; }
    }
}
