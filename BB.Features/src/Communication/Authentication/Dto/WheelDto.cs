/*
 * A wheel with its reward options and a selected entry that pairs a reward with its cost.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class WheelDto
    {
        public int wheel_id;
    
        public RewardDto[] options;

        public int tier_id;

        public int type;

        public WheelSelectedDto selected;
    }
}
