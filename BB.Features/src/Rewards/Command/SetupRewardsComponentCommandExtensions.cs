/*
 * Switches a visible rewards component between hidden and populated, depending on whether there
 * are any rewards to show.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Features.Rewards.Command
{
    public static class SetupRewardsComponentCommandExtensions
    {
        public static Task ExecuteOrHideAsync(this ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IVisibleRewardsComponent targetComponent,
            IReadOnlyList<RewardModel> rewardModels, CancellationToken cancellationToken)
        {
            // With no rewards the command is not run at all, and a completed task is returned so
            // callers can still await it.
            if (rewardModels.IsNullOrEmpty())
            {
                targetComponent.Hide(false);
                return Task.CompletedTask;
            }

            targetComponent.Show(false);
            return setupRewardsComponentCommand.ExecuteAsync(targetComponent, rewardModels, cancellationToken);
        }
    }
}
