/*
 * A chosen reward together with the rewards that make up its cost.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class WheelSelectedDto
    {
        public RewardDto reward;

        public RewardDto[] cost;
    }
}
