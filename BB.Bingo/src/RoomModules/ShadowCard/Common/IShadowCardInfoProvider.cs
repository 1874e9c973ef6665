/*
 * Declares a module and skin info provider that also holds a ShadowCardConfig, which callers can
 * both read and replace.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ShadowCard.Common.Models;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal interface IShadowCardInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        ShadowCardConfig Config { get; set; }
    }
}
