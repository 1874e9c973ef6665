/*
 * Rewards granted for finishing a numbered trail level.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailCompletedLevelDto
    {
        public int levelNumber;
        public RewardDto[] rewards;
    }
}
