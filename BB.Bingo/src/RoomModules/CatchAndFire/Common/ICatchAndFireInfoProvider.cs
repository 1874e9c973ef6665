/*
 * Exposes the current info, round and mini-game models, a settable config and whether the
 * mini-game is active, on top of the shared module and skin contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFireInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        CatchAndFireInfoModel InfoModel { get; }
        CatchAndFireRoundModel RoundModel { get; }
        CatchAndFireMiniGameModel MiniGameModel { get; }
        CatchAndFireConfig Config { get; set; }
        bool IsMiniGameActive { get; }
    }
}
