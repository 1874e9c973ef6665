/*
 * Per-unit collect outcome: RewardResultDto pairs rewards with a status, and SkuUnitResultDto
 * wraps one such result.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Bonuses.Dto
{
    public class RewardResultDto
    {
        public RewardDto[] result;
        public BonusSkuUnitStatus statusCode;
    }

    public class SkuUnitResultDto
    {
        public RewardResultDto rewardResult;
    }
}
