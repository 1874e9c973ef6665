/*
 * Maps an InboxTimerDto to an InboxTimer, converting the reward with RewardDtoExt.ToModel and
 * expires with ToDateTime.
 */
using BB.Features.Communication.Gifts.Dto;
using BB.MonosyneExt;

namespace BB.Features.GiftCenter.InboxTimers.Models
{
    public static class InboxTimerExt
    {
		public static InboxTimer ToModel(this InboxTimerDto dto)
        {
			return new InboxTimer
			{
				Message = dto.type,
				Reward = dto.reward.ToModel(),
				ExpirationDate = dto.expires.ToDateTime()
			};
        }
    }
}
