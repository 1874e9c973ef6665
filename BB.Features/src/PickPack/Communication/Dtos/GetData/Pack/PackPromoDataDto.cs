/*
 * Shared payload for all promo types. Each promo factory reads only its own fields.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.PickPack.Communication.Dtos.GetData.Pack
{
    internal class PackPromoDataDto
    {
        public int amount;
        public int badgeTemplateId;
        public int newPrice;
        public int max;
        public long endDate;
        public RewardDto[] rewards;
    }
}
