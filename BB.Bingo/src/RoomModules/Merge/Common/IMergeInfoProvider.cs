/*
 * Declares a module and skin info provider holding a settable merge config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Merge.Common.Models;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergeInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        MergeConfig Config { get; set; }
    }
}
