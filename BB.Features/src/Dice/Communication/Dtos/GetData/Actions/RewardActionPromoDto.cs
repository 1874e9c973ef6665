/*
 * Carries a promotion's end value and the rewards it offers.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Dice.Communication.Dtos.GetData.Actions
{
    public class RewardActionPromoDto
    {
        public long end;
        public RewardDto[] rewards;
    }
}
