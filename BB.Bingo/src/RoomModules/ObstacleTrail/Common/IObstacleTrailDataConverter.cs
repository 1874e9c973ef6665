/*
 * Maps one ObstacleTrailDto into four separate models, info, progress, mini-game and summary, with
 * each method taking the same dto type.
 */
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailDataConverter
    {
        ObstacleTrailInfoModel ToInfoModel(ObstacleTrailDto dto);
        ObstacleTrailProgressModel ToProgressModel(ObstacleTrailDto dto);
        ObstacleTrailMiniGameModel ToMiniGameModel(ObstacleTrailDto dto);
        ObstacleTrailSummaryModel ToSummaryModel(ObstacleTrailDto dto);
    }
}
