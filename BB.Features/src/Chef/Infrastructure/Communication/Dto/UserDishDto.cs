/*
 * User's dish state: amount, cook state string, promo and extra reward, lock flag, category,
 * indications, rewards, and whether multiple cooking is available.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class UserDishDto
    {
        public int id;
        public int amount;
        public string cookState;
        public bool wasCooked;
        public DishPromoDto promo;
        public ExtraDishRewardDto extraDishReward;
        public bool isLocked;
        public int categoryId;
        public DishIndicationsDto indications;
        public RewardDto[] rewards;
        public bool multipleCookAvailable;
    }
}
