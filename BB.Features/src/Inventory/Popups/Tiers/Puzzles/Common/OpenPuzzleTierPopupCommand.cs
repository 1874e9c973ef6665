/*
 * Opens the complete-puzzle-tier controller under a given controller. The city's current tier
 * becomes the next tier. The completed tier is that same tier when it is in the recomplete state,
 * and otherwise the tier numbered one lower. Rewards for each tier are looked up by achievement id
 * in the given dictionary, and a missing id yields an empty array.
 */
using Core;
using System;
using System.Collections.Generic;
using Monosyne;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Communication.Authentication.Model;
using BB.Features.City;
using BB.Features.City.Tiers;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
	/// <summary>
	/// Command for showing <see cref="CompletePuzzleTierPopup"/>
	/// </summary>
	public class OpenPuzzleTierPopupCommand : IOpenPuzzleTierPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly Func<int, ICityFacade> _cityFacadeFactory;

		public OpenPuzzleTierPopupCommand(ICreateControllerCommand createControllerCommand, Func<int, ICityFacade> cityFacadeFactory)
		{
			_createControllerCommand = createControllerCommand;
			_cityFacadeFactory = cityFacadeFactory;
		}

		public Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, int cityId, IReadOnlyDictionary<int, RewardModel[]> rewardsByAchievement)
		{
			var cityFacade = _cityFacadeFactory(cityId);
			var nextTier = cityFacade.TiersInfo.GetCurrentTier();
			// For example, current tier 3 not in recomplete state gives completed tier 2. A
			// recompleting tier 3 is both next and completed.
			var completedTier = nextTier.IsInRecompleteState() ? nextTier : cityFacade.TiersInfo.GetTier(nextTier.Number - 1);

			var parameters = new CompletePuzzleTierController.Parameters
			{
				NextTier = nextTier,
				CompletedTier = completedTier,
				CityId = cityId,
				RewardsForCompletedTier = GetRewardsForCompletedTier(completedTier, rewardsByAchievement),
				RewardsForNextTier = GetRewardsForTier(nextTier.GetAchievementId(), rewardsByAchievement),
			};

			// The task completes with the controller's result.
			return _createControllerCommand.CreateAndAddControllerAsync<CompletePuzzleTierController, CompletePuzzleTierController.Parameters, Unit>(controller, parameters, null, null, null, null);
		}

		private static RewardModel[] GetRewardsForCompletedTier(ITier tier, IReadOnlyDictionary<int, RewardModel[]> rewardsByAchievement)
		{
			var id = tier.GetAchievementId();
			// On the first recomplete (count zero), the rewards are keyed by the last earned
			// achievement rather than the tier's own achievement id, when one exists.
			if (tier.IsInRecompleteState() && tier.GetRecompleteCount() == 0 && tier.TryGetLastEarnedAchievement(out var achievement))
			{
				id = achievement.Id;
			}
			return GetRewardsForTier(id, rewardsByAchievement);
		}

		private static RewardModel[] GetRewardsForTier(int achievementId, IReadOnlyDictionary<int, RewardModel[]> rewardsByAchievement)
		{
			// A missing key gives an empty array, so the parameters never hold null for tiers
			// without rewards.
			if (!rewardsByAchievement.TryGetValue(achievementId, out var rewards))
				rewards = Array.Empty<RewardModel>();
			return rewards;
		}
	}
}
