/*
 * Maps a wedge reward info DTO to its model, copying amount, multiplied amount and the
 * prs_multiplier_affected flag field by field; nothing is derived or validated.
 */
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.Communication.Models;

namespace BB.Features.DailyWheel.Extensions
{
    public static class WedgeRewardInfoDtoExtension
    {
        public static WedgeRewardInfoModel ToModel(this WedgeRewardInfoDto @this)
        {
            return new WedgeRewardInfoModel
            {
                Amount = @this.amount,
                MultipliedAmount = @this.multiplied_amount,
                PrsMultiplierAffected = @this.prs_multiplier_affected
            };
        }
    }
}
