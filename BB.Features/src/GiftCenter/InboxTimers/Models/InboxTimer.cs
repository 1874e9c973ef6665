/*
 * Plain data for one inbox timer: message type, reward and expiration moment.
 */
using System;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.InboxTimers.Models
{
	public class InboxTimer
	{
		public MessageType Message;

		public RewardModel Reward;

		public DateTime ExpirationDate;
	}
}
