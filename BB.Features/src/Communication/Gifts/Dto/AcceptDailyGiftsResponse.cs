/*
 * Result of accepting daily gifts: counts, icon timer, rewards, and per-reward-type gift state and
 * errors. Rewards are exposed through IDataEnumerator as an empty sequence when absent, and a
 * settable timestamp satisfies INeedTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;

namespace BB.Features.Communication.Gifts.Dto
{
	public class AcceptDailyGiftsResponse : IDataEnumerator<RewardDto>, INeedTimestamp
	{
		public int countGifts;
		public long iconTimer;
		public int messagesSentCount;
		public RewardDto[] rewards;
		public Dictionary<RewardType, GiftDto> dailyGifts;
		public Dictionary<RewardType, GiftErrorDto[]> errors;

		public DateTime Timestamp { get; set; }

		public IEnumerable<RewardDto> Enumerate()
		{
			return rewards ?? Enumerable.Empty<RewardDto>();
		}
	}
}
