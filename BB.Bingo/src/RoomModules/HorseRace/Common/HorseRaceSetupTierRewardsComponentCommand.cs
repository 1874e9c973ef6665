/*
 * Trims a tier's reward list to the number the horse race config allows, ranked by reward
 * priority, then passes it to the shared rewards setup command. The two-component overload splits
 * one list at MaxRewardsPerRotation, sending the highest-priority rewards to the main component
 * and the rest to the extra one.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Features.Rewards.Command;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
	internal class HorseRaceSetupTierRewardsComponentCommand : IHorseRaceSetupTierRewardsComponentCommand
	{
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		private readonly IHorseRaceInfoProvider _horseRaceInfoProvider;

		public HorseRaceSetupTierRewardsComponentCommand(
			ISetupRewardsComponentCommand setupRewardsComponentCommand,
			IHorseRaceInfoProvider horseRaceInfoProvider)
		{
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
			_horseRaceInfoProvider = horseRaceInfoProvider;
		}

		public Task ExecuteAsync(
			IRewardsComponent targetComponent,
			IReadOnlyList<RewardModel> rewardModels,
			CancellationToken cancellationToken)
		{
			var allowedRewards = HorseRaceUtils.GetTierRewardsToDispay(_horseRaceInfoProvider.Config.TierMaxRewardsAmount, rewardModels);

			return _setupRewardsComponentCommand.ExecuteAsync(targetComponent, allowedRewards, cancellationToken);
		}

		public Task ExecuteAsync(
			IRewardsComponent rewardsComponent,
			IRewardsComponent extraRewardsComponent,
			IReadOnlyList<RewardModel> rewardModels,
			CancellationToken cancellationToken)
		{
			// The helper sorts by priority before taking, so the shown rewards are the
			// highest-priority ones rather than the first ones in the list.
			var allowedRewards = HorseRaceUtils.GetTierRewardsToDispay(_horseRaceInfoProvider.Config.MaxRewardsPerRotation, rewardModels);
			// Both calls use the same limit on the same list, so the arrays never overlap and
			// together hold every reward: with a limit of 3 and 5 rewards, 3 go to the main
			// component and 2 to the extra one.
			var allowedExtraRewards = HorseRaceUtils.GetTierExtraRewardsToDispay(_horseRaceInfoProvider.Config.MaxRewardsPerRotation, rewardModels);

			// Both components are set up concurrently, and the returned task faults if either
			// setup does.
			return Task.WhenAll(
				_setupRewardsComponentCommand.ExecuteAsync(rewardsComponent, allowedRewards, cancellationToken),
				_setupRewardsComponentCommand.ExecuteAsync(extraRewardsComponent, allowedExtraRewards, cancellationToken)
			);
		}
	}
}
