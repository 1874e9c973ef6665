/*
 * Exposes the daub-to-collect model, on top of the shared module and skin info contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubToCollect.Common.Models;

namespace BB.Bingo.RoomModules.DaubToCollect.Common
{
    interface IDaubToCollectInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        DaubToCollectModel Model { get; }
    }
}
