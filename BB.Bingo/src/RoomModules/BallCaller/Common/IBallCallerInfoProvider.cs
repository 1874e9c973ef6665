/*
 * Module and skin info provider that exposes the ball caller info model and a settable config.
 */
using BB.Bingo.RoomModules.BallCaller.Common.Models;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.BallCaller.Common
{
    internal interface IBallCallerInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        BallCallerInfoModel InfoModel { get; }
        BallCallerConfig Config { get; set; }
    }
}
