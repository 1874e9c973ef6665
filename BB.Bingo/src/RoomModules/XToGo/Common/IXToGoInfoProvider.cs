/*
 * Module and skin info provider exposing a read-only XToGo info model and a settable config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.XToGo.Common.Models;

namespace BB.Bingo.RoomModules.XToGo.Common;

internal interface IXToGoInfoProvider : IModuleInfoProvider, ISkinInfoProvider
{
    XToGoInfoModel InfoModel { get; }

    XToGoConfig Config { get; set; }
}
