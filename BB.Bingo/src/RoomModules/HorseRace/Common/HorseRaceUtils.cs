/*
 * Horse race tier helpers: ranking reward types, picking a random text, working out a tier's state
 * from the current tier, and splitting a reward list by priority into displayed and extra parts.
 */
using System;
using System.Linq;
using Monosyne;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
	using Utils;
	using Common.Models;

	using BB.Features.Models.Rewards;
	using System.Collections.Generic;

	internal static class HorseRaceUtils
	{
		private static readonly Random _random = new Random();

		/// <summary>
		/// Lower numbers sort first: silver jokers, then coins and rubies tied, then IAP coins,
		/// then every other type.
		/// </summary>
		public static int GetTierRewardPriority(RewardType type)
		{
			switch (type)
			{
				case RewardType.SilverJokers:
					return 1;
				case RewardType.Coins:
				case RewardType.Rubies:
					return 2;
				case RewardType.IapCoins:
					return 3;
				default:
					return 4;
			}
		}

		public static string GetRandomText(this IReadOnlyList<string> texts)
		{
			// An empty list gives an empty string instead of letting Next(0) return 0 and index
			// past the end.
			if (!texts.Any())
			{
				return string.Empty;
			}

			return texts[_random.Next(texts.Count)];
		}

		/// <summary>
		/// Example: with current tier 3, tier 2 is Completed, tier 3 Active and tier 4 Locked.
		/// </summary>
		public static HorseRaceTierState GetTierState(int tierNumber, int currentTier)
		{
			if (tierNumber == currentTier)
			{
				return HorseRaceTierState.Active;
			}
			else if (tierNumber > currentTier)
			{
				return HorseRaceTierState.Locked;
			}
			else
			{
				return HorseRaceTierState.Completed;
			}
			
		}

		public static RewardModel[] GetTierRewardsToDispay(int rewardsLimitAmount, IReadOnlyList<RewardModel> rewardModels)
		{
			var targetRewardsCount = Math.Min(rewardsLimitAmount, rewardModels.Count);

			return rewardModels
				.OrderBy(x => HorseRaceUtils.GetTierRewardPriority(x.Type))
				.Take(targetRewardsCount)
				.ToArray(targetRewardsCount);
		}

		public static RewardModel[] GetTierExtraRewardsToDispay(int rewardsLimitAmount, IReadOnlyList<RewardModel> rewardModels)
		{
			var targetRewardsCount = Math.Max(rewardModels.Count - rewardsLimitAmount, 0);

			// OrderBy is stable, so equal-priority rewards keep their input order and the skipped
			// rewards are exactly those GetTierRewardsToDispay takes for the same limit.
			return rewardModels
				.OrderBy(x => HorseRaceUtils.GetTierRewardPriority(x.Type))
				.Skip(rewardsLimitAmount)
				.ToArray(targetRewardsCount);
		}
	}
}
