/*
 * Contract for playing the reward list of a round summary. The caller passes a placeholder node,
 * the rewards, a frame pulse, a config and a cancellation token, then awaits the returned task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards
{
    internal interface IRoundSummaryShowRewardsCommand
    {
        Task ExecuteAsync(
            ContainerNode rewardsListPlaceholder,
            IReadOnlyCollection<RewardModel> rewards,
            IFramePulse framePulse,
            RoundSummaryShowRewardsCommandConfig config,
            CancellationToken token);
    }
}
