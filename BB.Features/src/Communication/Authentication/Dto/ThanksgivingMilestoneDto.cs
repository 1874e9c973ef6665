/*
 * Milestone number, completion flag, goal, last flag and rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingMilestoneDto
    {
        public int number;
        public bool isCompleted;
        public int goal;
        public bool isLast;
        public RewardDto[] rewards;
    }
}
