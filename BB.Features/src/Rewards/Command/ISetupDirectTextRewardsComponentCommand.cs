/*
 * Declares a command that fills a rewards component from reward models paired with caller-supplied
 * label strings, in both a synchronous and an async form.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Features.Rewards.Command
{
    public interface ISetupDirectTextRewardsComponentCommand
    {
        /// <summary>
        /// Unlike ExecuteAsync, this form takes no cancellation token and returns nothing to await.
        /// </summary>
        void Execute(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> preloadedRewardModels, IReadOnlyList<string> labels);
        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels, IReadOnlyList<string> labels, CancellationToken cancellationToken);
    }
}
