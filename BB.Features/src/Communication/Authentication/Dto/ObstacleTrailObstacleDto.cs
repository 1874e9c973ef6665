/*
 * One obstacle: string id, number, tool type and amount required, rewards, and two tooltip flags.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ObstacleTrailObstacleDto
    {
        public string id;
        public bool completionTooltipCanBeShown;
        public int number;
        public int toolAmountNeeded;
        public int toolTypeNeeded;
        public RewardDto[] rewards;
        public bool showTooltip;
    }
}
