/*
 * Holds the deserialized round rewards and exposes them as separate sequences: rewards, quests,
 * features, woo entries and chef tips. Each enumerator returns an empty sequence for a missing
 * list but expects rewards itself to be set. The tips Enumerate is public while the others are
 * explicit interface members, so code holding the model directly gets the tips sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Dto;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Utils;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRewardsDataModel : IDataEnumerator<RewardDto>, IDataEnumerator<QuestDto>, IDataEnumerator<FeatureDto>,
	                                     IDataEnumerator<WooDto>, IDataEnumerator<ChefExternalTipDto>
	{
		[JsonConverter(typeof(StringToRewardSummaryConverter))]
		public RoundRewardsDto rewards;

		IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate()
		{
			var features = rewards.features;
			return features ?? Enumerable.Empty<FeatureDto>();
		}

		IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
		{
			// Without city modules or their quest list there are no quests.
			if (rewards.city_modules != null && rewards.city_modules.blitz_quests != null)
			{
				return rewards.city_modules.blitz_quests;
			}

			return Enumerable.Empty<QuestDto>();
		}

		/// <summary>
		/// Yields plain rewards, then every item of each chest, then each tournament's rewards, in
		/// that order. A missing rewards, chests, tournaments, metadata or per-tournament rewards
		/// list is skipped. As an iterator it reads rewards only when enumerated.
		/// </summary>
		IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
		{
			var rewardsRewards = rewards.rewards;
			if (rewardsRewards != null)
			{
				foreach (var item in rewardsRewards)
				{
					yield return item;
				}
			}

			var chests = rewards.chests;
			if (chests != null)
			{
				foreach (var chest in chests)
				{
					foreach (var item in chest)
					{
						yield return item;
					}
				}
			}

			var tournaments = rewards.tournaments?.metadata;

			if (tournaments != null)
			{
				var tournamentsRewards = tournaments.Where(t => t.rewards != null).SelectMany(t => t.rewards);

				foreach (var item in tournamentsRewards)
					yield return item;
			}

		}

		IEnumerable<WooDto> IDataEnumerator<WooDto>.Enumerate()
		{
			if (rewards.city_modules != null)
			{
				// Yields exactly one entry, which is null when city_modules has no woo.
				IEnumerable<WooDto> currency = new[] {rewards.city_modules.woo};
				return currency;
			}

			return Enumerable.Empty<WooDto>();
		}

		/// <summary>
		/// A non-empty tips list takes priority; an empty or missing list falls back to the single
		/// tip.
		/// </summary>
		public IEnumerable<ChefExternalTipDto> Enumerate()
		{
			if (!rewards.tips.IsNullOrEmpty())
			{
				return rewards.tips;
			}

			if (rewards.tip != null)
			{
				return new[] {rewards.tip};
			}

			return Enumerable.Empty<ChefExternalTipDto>();
		}
	}
}
