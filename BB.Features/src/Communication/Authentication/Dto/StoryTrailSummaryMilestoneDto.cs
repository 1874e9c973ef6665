/*
 * Rewards for one summary milestone.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailSummaryMilestoneDto
    {
        public RewardDto[] rewards;
    }
}
