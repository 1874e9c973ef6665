/*
 * One trail run with id, start and end positions, levels, and the obstacles and levels completed
 * with their rewards. Start and end share the position type used for current progress.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailGameDto
    {
        public int id;
        public ObstacleTrailMapProgressDto startPosition;
        public ObstacleTrailMapProgressDto endPosition;
        public ObstacleTrailLevelDto[] levels;
        public ObstacleTrailCompletedObstacleDto[] completedObstacles;
        public ObstacleTrailCompletedLevelDto[] completedLevelRewards;
    }
}
