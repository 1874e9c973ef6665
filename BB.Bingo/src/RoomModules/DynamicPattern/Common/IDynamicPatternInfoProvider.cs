/*
 * Exposes the dynamic pattern info model alongside the shared module and skin info contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
    internal interface IDynamicPatternInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        DynamicPatternInfoModel InfoModel { get; }
    }
}
