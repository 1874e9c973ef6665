/*
 * Rewards for a completed obstacle, its level and number, and whether it was the last one.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailCompletedObstacleDto
    {
        public int levelNumber;
        public int obstacleNumber;
        public bool isLast;
        public RewardDto[] rewards;
    }
}
