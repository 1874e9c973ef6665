/*
 * Milestone type, position and rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StoryTrailMilestoneDto
    {
        public int type;
        public int position;
        public RewardDto[] rewards;
    }
}
