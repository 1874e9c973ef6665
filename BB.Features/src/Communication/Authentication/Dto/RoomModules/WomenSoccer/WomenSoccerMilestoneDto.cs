/*
 * One milestone with its goal and the rewards attached to it.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.WomenSoccer
{
    public class WomenSoccerMilestoneDto
    {
        public int milestone;

        public int goal;

        public RewardDto[] rewards;
    }
}
