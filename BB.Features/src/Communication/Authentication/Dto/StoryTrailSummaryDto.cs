/*
 * Summary of grand rewards, milestones, quests and claim rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailSummaryDto
    {
        public RewardDto[] grandRewards;
        public StoryTrailSummaryMilestoneDto[] milestones;
        public StoryTrailSummaryQuestDto[] quests;
        public RewardDto[] claimRewards;
    }
}
