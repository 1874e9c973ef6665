/*
 * Finds when an inbox message for a reward type expires, using the timers held in the repository.
 */
using System;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.InboxTimers.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.InboxTimers
{
	public class InboxTimersFacade : IInboxTimersFacade
	{
		private readonly IInboxTimersRepository _repository;

		public InboxTimersFacade(IInboxTimersRepository repository)
		{
			_repository = repository;
		}

		/// <summary>
		/// Returns the latest matching expiration. An itemId of 0 matches every item of that reward
		/// type. Time.UndefinedTime is returned when no matching timer is later than it.
		/// </summary>
		public DateTime GetMessageExpirationDate(MessageType message, RewardType reward, int itemId = 0)
		{
			DateTime result = Time.UndefinedTime;
			InboxTimer[] array = _repository.List();
			foreach (InboxTimer inboxTimer in array)
			{
				if (inboxTimer.Message == message && inboxTimer.Reward.Type == reward && (itemId == 0 || inboxTimer.Reward.ItemId == itemId) && result < inboxTimer.ExpirationDate)
				{
					result = inboxTimer.ExpirationDate;
				}
			}
			return result;
		}
	}
}
