/*
 * Contract giving read-only Hidden Items info and round models plus a Config that callers can also
 * set, over shared module and skin info.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;

namespace BB.Bingo.RoomModules.HiddenItems.Common
{
    internal interface IHiddenItemsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        HiddenItemsInfoModel InfoModel { get; }
        HiddenItemsRoundModel RoundModel { get; }

        HiddenItemsConfig Config { get; set; }
    }
}
