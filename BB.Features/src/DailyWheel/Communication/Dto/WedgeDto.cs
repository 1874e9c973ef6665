/*
 * One wheel wedge, pairing its reward container with reward amount info.
 */
namespace BB.Features.DailyWheel.Communication.Dto
{
    public class WedgeDto
    {
        public int wheel_wedge_id;
        public int number;
        public WedgeType type;

        public RewardContainerDto reward_container;
        public WedgeRewardInfoDto wedge_reward_info;
    }
}
