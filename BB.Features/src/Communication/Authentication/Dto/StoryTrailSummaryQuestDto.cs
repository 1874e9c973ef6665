/*
 * Quest summary: rewards with required, collected and initial item counts.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailSummaryQuestDto
    {
        public RewardDto[] rewards;
        public int requiredItemsCount;
        public int collectedItemsCount;
        public int initialItemsCount;
    }
}
