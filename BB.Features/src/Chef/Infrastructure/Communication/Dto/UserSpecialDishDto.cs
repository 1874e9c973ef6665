/*
 * User dish state extended with the special dish reward banners.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class UserSpecialDishDto : UserDishDto
    {
        public SpecialDishRewardBannersDto rewardBanners;
    }
}
