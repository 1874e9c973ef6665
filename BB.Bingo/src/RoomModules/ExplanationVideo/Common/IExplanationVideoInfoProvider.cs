/*
 * Exposes the explanation video info model alongside the shared module and skin info contracts.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ExplanationVideo.Common.Models;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal interface IExplanationVideoInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        ExplanationVideoInfoModel InfoModel { get; }
    }
}
