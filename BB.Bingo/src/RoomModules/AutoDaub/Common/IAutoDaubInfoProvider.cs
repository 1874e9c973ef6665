/*
 * Module info provider that reports whether turbo mode is active and exposes the turbo mode model.
 */
using BB.Bingo.RoomModules.AutoDaub.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.AutoDaub.Common
{
    internal interface IAutoDaubInfoProvider : IModuleInfoProvider
    {
        bool IsTurboModeActive { get; }
        TurboModeModel TurboModeModel { get; }
    }
}
