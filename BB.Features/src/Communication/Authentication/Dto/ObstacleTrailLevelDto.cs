/*
 * A numbered level with its rewards and obstacles.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailLevelDto
    {
        public int number;
        public RewardDto[] rewards;
        public ObstacleTrailObstacleDto[] obstacles;
    }
}
