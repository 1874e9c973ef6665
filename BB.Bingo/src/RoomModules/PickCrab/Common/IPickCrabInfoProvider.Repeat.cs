/*
 * Adds read-only PickCrab info and round models to the module and skin info provider contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.PickCrab.Common.Models;
namespace BB.Bingo.RoomModules.PickCrab.Common {
    internal interface IPickCrabInfoProvider :
        IModuleInfoProvider,
        ISkinInfoProvider {
        PickCrabInfoModel InfoModel { get; }
        PickCrabRoundModel RoundModel { get; }
    }
}
