/*
 * Exposes the CatchToCollect model on top of the shared module and skin info contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;

namespace BB.Bingo.RoomModules.CatchToCollect.Common
{
    internal interface ICatchToCollectModuleInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        CatchToCollectModel Model {  get; }
    }
}
