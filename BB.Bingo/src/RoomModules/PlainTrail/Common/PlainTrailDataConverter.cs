/*
 * Turns the server's plain trail payload into the module's view models. The pre-round model uses
 * the first tier at the current score. The mini-game and summary models build milestones for each
 * affected tier between its from and to points. Milestone positions and progress values share one
 * scale of ProgressSize, split into equal slices, one per milestone.
 */
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using System.Linq;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;

namespace BB.Bingo.RoomModules.PlainTrail.Common
{
	internal class PlainTrailDataConverter : IPlainTrailDataConverter
	{
		private const float ProgressSize = 1f;

		public PlainTrailInfoModel ToInfoModel(PlainTrailDto dto)
		{
			return new PlainTrailInfoModel(dto.skinName);
		}

		public PlainTrailMiniGameModel ToMiniGameModel(PlainTrailDto dto)
		{
			if (dto.miniGame == null) return null;
			return new PlainTrailMiniGameModel(
				dto.miniGame.progression,
				dto.miniGame.collectedBingos,
				ToAffectedTierModels(dto.miniGame.affectedTiers));
		}

		public PlainTrailPreRoundModel ToPreRoundModel(PlainTrailDto dto)
		{
			// Only the first tier is used; First throws when the payload has no tiers.
			var tierDto = dto.tiers.First();
			var currentScore = dto.progress.progress;
			// Current and final points are the same here, so no milestone gets the newly reached
			// flag.
			IReadOnlyList<PlainTrailMilestoneModel> milestoneModels = ToMilestoneModels(tierDto.milestones, currentScore, currentScore);
			var tier = new PlainTrailTierModel(tierDto.goal, currentScore,
				GetProgressValue(milestoneModels, currentScore), milestoneModels);
			return new PlainTrailPreRoundModel(tier);
		}

		public PlainTrailSummaryModel ToSummaryModel(PlainTrailDto dto)
		{
			if (dto.miniGame == null) return null;
			var affectedTierModels = ToAffectedTierModels(dto.miniGame.affectedTiers);
			var totalRewards = new List<RewardModel>();
			var grandPositionMilestoneRewards = new List<PlainTrailSummaryGrandMilestoneRewardsModel>();
			var milestoneWithoutPositionRewards = new List<RewardModel>();
			// Every completed milestone adds to the total rewards. A tier's last milestone becomes
			// its own grand entry, and all other milestones go into one flat list.
			foreach (var tier in affectedTierModels)
			foreach (var completedMilestone in tier.CompletedMilestones)
			{
				totalRewards.AddRange(completedMilestone.TotalRewards);

				// First throws if a completed milestone number is missing from the tier's
				// milestones.
				var milestoneModel = tier.TierModel.Milestones.First(x => x.Number == completedMilestone.Number);

				var rewards = milestoneModel.TotalRewards;
				if (tier.TierModel.Milestones.Last().Number == completedMilestone.Number)
				{
					grandPositionMilestoneRewards.Add(new PlainTrailSummaryGrandMilestoneRewardsModel(rewards));
				}
				else
				{
					milestoneWithoutPositionRewards.AddRange(rewards);
				}
			}

			return new PlainTrailSummaryModel(dto.miniGame.collectedBingos, milestoneWithoutPositionRewards, grandPositionMilestoneRewards, totalRewards);
		}

		private static IReadOnlyList<PlainTrailMiniGameAffectedTierModel> ToAffectedTierModels(IReadOnlyCollection<PlainTrailAffectedTierDto> affectedTierDtos)
		{
			return affectedTierDtos.SelectArray(affectedTierDto =>
			{
				var milestoneModels = ToMilestoneModels(affectedTierDto.milestones, affectedTierDto.from, affectedTierDto.to);
				// Both arguments are the to points, so completed milestones never carry the newly
				// reached flag.
				var completedMilestones = ToMilestoneModels(affectedTierDto.completedMilestones, affectedTierDto.to, affectedTierDto.to);
				return new PlainTrailMiniGameAffectedTierModel(new PlainTrailTierModel(affectedTierDto.goal, affectedTierDto.from,
					GetProgressValue(milestoneModels, affectedTierDto.from), milestoneModels), completedMilestones, affectedTierDto.to,
					GetProgressValue(milestoneModels, affectedTierDto.to),  affectedTierDto.finished);
			});
		}

		private static IReadOnlyList<PlainTrailMilestoneModel> ToMilestoneModels(IReadOnlyList<PlainTrailMilestoneDto> milestoneDtos, int currentPoints, int finalPoints)
		{
			var result = new List<PlainTrailMilestoneModel>(milestoneDtos.Count);
			var previousGoal = 0;
			// With four milestones each slice is 0.25, so milestone 2 sits at 0.5. An empty list
			// returns an empty result without entering the loop.
			var milestoneSize = ProgressSize / milestoneDtos.Count;
			foreach (var milestoneDto in milestoneDtos)
			{
				var isAchieved = currentPoints >= milestoneDto.goal;
				// The second flag means the goal was reached between currentPoints and
				// finalPoints: goal 100, current 80 and final 120 set it.
				result.Add(new PlainTrailMilestoneModel(
					milestoneDto.milestone,
					previousGoal,
					milestoneDto.goal,
					milestoneDto.milestone * milestoneSize,
					milestoneDto.last,
					isAchieved,
					!isAchieved && finalPoints >= milestoneDto.goal,
					milestoneDto.rewards.SelectArray(x => RewardDataConverter.ToModel(x))));
				previousGoal = milestoneDto.goal;
			}
			return result;
		}

		public static float GetProgressValue(IReadOnlyList<PlainTrailMilestoneModel> milestones, int points)
		{
			// Adds the slice index to the fraction inside the first milestone that accepts the
			// points. Four milestones with relative 0.5 in the third give 0.25 × 2.5 = 0.625, and
			// the result is 0 if no milestone accepts the points.
			var v = ProgressSize / (float)milestones.Count;
			for (var i = 0; i < milestones.Count; i++)
			{
				var milestone = milestones[i];
				if (milestone.TryGetRelativeProgressValue(points, out var relativeProgressValue))
				{
					return v * (i + relativeProgressValue);
				}
			}
			return 0;
		}
	}
}
