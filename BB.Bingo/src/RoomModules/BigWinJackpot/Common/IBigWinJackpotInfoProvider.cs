/*
 * Module and skin info for the big-win jackpot. It holds the info model, a settable indicator
 * config and last winner, and flags for an enabled indicator, present states and a last winner. It
 * also has a per-mode state lookup.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    interface IBigWinJackpotInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        BigWinJackpotInfoModel InfoModel { get; }
        BigWinJackpotIndicatorConfig Config { get; set; }
        bool IsIndicatorEnabled { get; }
        bool HasIndicatorStates { get; }
        bool HasLastWinner { get; }
        BigWinJackpotWinModel LastWinner { get; set; }
        bool TryGetIndicatorState(int mode, out BigWinJackpotIndicatorStateModel state);
    }
}
