/*
 * Gives read-only Pyramid info, round and mini-game models, on top of module and skin info.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Pyramid.Common.Models;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal interface IPyramidInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        PyramidInfoModel InfoModel { get; }
        PyramidRoundModel RoundModel { get; }
        PyramidMinigameModel MiniGameModel { get; }
    }
}
