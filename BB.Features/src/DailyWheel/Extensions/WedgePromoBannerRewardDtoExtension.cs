/*
 * Maps a promo banner reward DTO to its model by copying the credits amount and the multiplied
 * credits amount one to one, without computing or checking either value.
 */
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.Communication.Models;

namespace BB.Features.DailyWheel.Extensions
{
    public static class WedgePromoBannerRewardDtoExtension
    {
        public static WedgePromoBannerRewardModel ToModel(this WedgePromoBannerRewardDto dto)
        {
            return new WedgePromoBannerRewardModel
            {
                CreditsAmount = dto.credits_amount,
                MultipliedCreditsAmount = dto.multiplied_credits_amount
            };
        }
    }
}
