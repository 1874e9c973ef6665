/*
 * Fills a rewards component from a list of reward models, asynchronously and with cancellation.
 * The second overload also takes a TextModes value; the first leaves the text mode to the
 * implementation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Bingo.Common.Commands.RewardsSummaryPopup
{
    internal interface ISetupRewardsSummaryPopupComponentCommand
    {
        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels,
            CancellationToken cancellationToken);

        Task ExecuteAsync(IRewardsComponent targetComponent, IReadOnlyList<RewardModel> rewardModels,
            TextModes textMode, CancellationToken cancellationToken);
    }
}
