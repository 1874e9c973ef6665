/*
 * One milestone with goal, last flag and rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailMilestoneDto
    {
        public int milestone;
        public int goal;
        public bool last;
        public RewardDto[] rewards;
    }
}
