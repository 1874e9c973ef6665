/*
 * Describes what a wedge promises: a regular reward plus a daily credits amount and a duration in
 * days, all read-only after construction.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class PromisedReward
	{
		public readonly RewardModel RegularReward;
		public readonly int DailyCreditsDurationDays;
		public readonly int DailyCreditsAmount;

		public PromisedReward(RewardModel regularReward,
			int dailyCreditsDurationDays,
			int dailyCreditsAmount)
		{
			RegularReward = regularReward;
			DailyCreditsDurationDays = dailyCreditsDurationDays;
			DailyCreditsAmount = dailyCreditsAmount;
		}
	}
}
