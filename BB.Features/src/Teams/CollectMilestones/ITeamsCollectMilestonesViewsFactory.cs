/*
 * Builds the collect milestones popup from milestones, rewards and a previous-cycle flag. It also
 * creates two kinds of reward views for a reward model: plain ones and fly-to-top ones. The reward
 * views are created asynchronously, accept a cancellation token and come back wrapped in an
 * operation result, while the popup is returned directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CollectMilestones.Views;
using Core;

namespace BB.Features.Teams.CollectMilestones
{
    internal interface ITeamsCollectMilestonesViewsFactory
    {
        ITeamsCollectMilestonesPopup CreateCollectMilestonesPopup(IReadOnlyList<TeamGameCycleMilestoneModel> milestones, IReadOnlyList<RewardModel> rewards, bool isPreviousCycle);

        Task<OperationResult<ITeamsCollectMilestonePopupRewardView>> CreateRewardViewAsync(RewardModel rewardModel, System.Threading.CancellationToken token);

        Task<OperationResult<ITeamsCollectMilestonePopupRewardView>> CreateFlyToTopRewardViewAsync(RewardModel rewardModel, System.Threading.CancellationToken token);
    }
}
