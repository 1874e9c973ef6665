/*
 * Exposes the PickCrab info and round models alongside the generic module and skin information.
 */
using BB.Bingo.RoomModules.PickCrab.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal interface IPickCrabInfoProvider : Room.Modules.Common.IModuleInfoProvider, Room.Modules.Common.ISkinInfoProvider
    {
        PickCrabInfoModel InfoModel { get; }
        PickCrabRoundModel RoundModel { get; }
    }
}
