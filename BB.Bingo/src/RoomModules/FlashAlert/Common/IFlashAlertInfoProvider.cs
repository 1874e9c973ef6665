/*
 * Settable flash alert values: ball and bingo delays in milliseconds, and flags for whether daub
 * and bingo alerts are present.
 */
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.FlashAlert.Common
{
    internal interface IFlashAlertInfoProvider : IModuleInfoProvider
    {
        int FlashBallDelayMs { get; set; }
        int FlashBingoDelayMs { get; set; }
        bool HasDaubAlert { get; set; }
        bool HasBingoAlert { get; set; }
    }
}
