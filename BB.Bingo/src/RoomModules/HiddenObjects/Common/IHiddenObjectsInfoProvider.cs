/*
 * Contract exposing Hidden Objects info and round models over shared module and skin info.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;

namespace BB.Bingo.RoomModules.HiddenObjects.Common
{
    internal interface IHiddenObjectsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        HiddenObjectsInfoModel InfoModel { get; }
        HiddenObjectsRoundModel RoundModel { get; }
    }
}
