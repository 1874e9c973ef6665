/*
 * Immutable pantry pass reward option with an id, amount, end time and duration. It is the base of
 * the benefit variant.
 */
using System;

namespace BB.Features.Models.Rewards
{
	public class PantryPassRewardOptionsModel
	{
		public readonly string Id;
		public readonly int Amount;
		public readonly DateTime EndTime;
		public readonly TimeSpan Duration;
		
		public PantryPassRewardOptionsModel(string id, int amount, DateTime endTime, TimeSpan duration)
		{
			Id = id;
			Amount = amount;
			EndTime = endTime;
			Duration = duration;
		}
	}
}
