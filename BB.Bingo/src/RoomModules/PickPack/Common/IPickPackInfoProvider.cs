/*
 * Adds read-only PickPack info and round models to the module and skin info provider contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.PickPack.Common.Models;
namespace BB.Bingo.RoomModules.PickPack.Common {
    internal interface IPickPackInfoProvider :
        IModuleInfoProvider,
        ISkinInfoProvider {
        PickPackInfoModel InfoModel { get; }
        PickPackRoundModel RoundModel { get; }
    }
}
