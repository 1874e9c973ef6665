/*
 * Declares an async, cancellable command that fills a rewards component with a list of reward
 * models.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Features.Rewards.Command
{
    public interface ISetupRewardsComponentCommand
    {
        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels, CancellationToken cancellationToken);
        /// <summary>
        /// This overload adds a TextModes value for the component's text, and the first overload
        /// takes none.
        /// </summary>
        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels, TextModes textMode, CancellationToken cancellationToken);
    }
}
