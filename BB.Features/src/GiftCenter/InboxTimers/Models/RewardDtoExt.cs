/*
 * Copies an InboxRewardDto into a RewardModel field by field: event, type, amount and item id,
 * unchanged.
 */
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.InboxTimers.Models
{
    public static class RewardDtoExt
    {
		public static RewardModel ToModel(this InboxRewardDto dto)
        {			
			return new RewardModel
			{
				Event = dto.eventId,
				Type = dto.typeId,
				Amount = dto.amount,
				ItemId = dto.itemId
			};
		}
    }
}
