/*
 * Promo rewards split into a current array and an old array.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class PromoRewardsDto
    {
        public RewardDto[] current;
        public RewardDto[] old;
    }
}
