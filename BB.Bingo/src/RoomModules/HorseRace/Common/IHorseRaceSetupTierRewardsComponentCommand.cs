/*
 * Command contract that fills rewards components from a list of reward models, asynchronously and
 * with cancellation.
 */
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceSetupTierRewardsComponentCommand
    {
        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels, CancellationToken cancellationToken);
        /// <summary>
        /// Overload that also takes a second component for extra rewards and uses the same reward
        /// list for both.
        /// </summary>
        Task ExecuteAsync(IRewardsComponent rewardsComponent, IRewardsComponent extraRewardsComponent, IReadOnlyList<RewardModel> rewardModels, CancellationToken cancellationToken);
    }
}
