/*
 * Position on the trail as level, obstacle and progress within that obstacle.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailMapProgressDto
    {
        public int levelNumber;
        public int obstacleNumber;
        public int progressOnObstacle;
    }
}
