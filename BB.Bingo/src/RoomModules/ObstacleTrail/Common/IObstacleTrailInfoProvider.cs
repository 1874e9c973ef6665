/*
 * Module and skin info provider that exposes the four obstacle trail models as read-only
 * properties, a settable ObstacleTrailConfig and whether the mini game is active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        ObstacleTrailInfoModel InfoModel { get; }

        ObstacleTrailProgressModel ProgressModel { get; }

        ObstacleTrailMiniGameModel MiniGameModel { get; }
        ObstacleTrailSummaryModel SummaryModel { get; }

        ObstacleTrailConfig Config { get; set; }
        bool IsMiniGameActive { get; }
    }
}
