/*
 * Adds the piggy bingo info to the module info provider contract.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Piggy.Common.Models;
namespace BB.Bingo.RoomModules.Piggy.Common {
    internal interface IPiggyModuleInfoProvider : IModuleInfoProvider {
        PiggyBingoInfo BingoInfo { get; }
    }
}
