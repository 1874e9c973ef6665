/*
 * Copies an info DTO into DailyBonusInfoModel field by field; the DTO's description becomes Title,
 * and the copied expiration is what the model's LimitedTime later reads.
 */
namespace BB.Features.DailyBonus.Extensions
{
    using BB.Features.DailyBonus.Communication.Dto;
    using BB.Features.DailyBonus.Models;

    public static class DailyBonusInfoExtensions
    {
        public static DailyBonusInfoModel ToModel(this DailyBonusInfoDto @this)
        {
            return new DailyBonusInfoModel
            {
                Title = @this.description,
                Expiration = @this.expiration,
                Amount = @this.amount,
                Highlight = @this.highlight
            };
        }
    }
}
