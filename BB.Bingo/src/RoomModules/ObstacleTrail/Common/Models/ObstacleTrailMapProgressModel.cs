/*
 * Immutable map position: level number, obstacle number and progress on that obstacle.
 * ObstacleTrailMiniGameModel treats (1, 1, 0) as the very beginning.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    public class ObstacleTrailMapProgressModel
    {
        public readonly int LevelNumber;
        public readonly int ObstacleNumber;
        public readonly int ProgressOnObstacle;

        public ObstacleTrailMapProgressModel(int levelNumber, int obstacleNumber, int progressOnObstacle)
        {
            LevelNumber = levelNumber;
            ObstacleNumber = obstacleNumber;
            ProgressOnObstacle = progressOnObstacle;
        }
    }
}
