/*
 * Holds the daub-by-color info model and config, on top of the shared module and skin info
 * contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal interface IDaubByColorInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        DaubByColorInfoModel InfoModel { get; }

        /// <summary>
        /// Config has a setter, so it can be assigned after construction.
        /// </summary>
        DaubByColorConfig Config { get; set; }
    }
}
