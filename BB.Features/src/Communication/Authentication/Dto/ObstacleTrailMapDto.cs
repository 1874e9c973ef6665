/*
 * All trail levels plus the current position on them.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailMapDto
    {
        public ObstacleTrailLevelDto[] levels;
        public ObstacleTrailMapProgressDto currentProgress;
    }
}
