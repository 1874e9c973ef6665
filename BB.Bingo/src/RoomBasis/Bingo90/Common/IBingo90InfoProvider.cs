/*
 * Combines module info and the skin name with a settable Bingo90Config.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bingo90.Common.Models;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal interface IBingo90InfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        Bingo90Config Config { get; set; }
    }
}
