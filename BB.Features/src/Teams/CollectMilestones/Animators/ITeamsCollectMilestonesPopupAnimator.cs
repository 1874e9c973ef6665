/*
 * Declares a disposable animator that plays the collect popup's animation for a list of milestones
 * and a nested list of reward lists. It takes a cancellation token and raises an event carrying a
 * reward model when a reward reaches its widget.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CollectMilestones.Views;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal interface ITeamsCollectMilestonesPopupAnimator : IDisposable
    {
        event Action<RewardModel> RewardReachedWidget;

        Task ShowAnimationAsync(ITeamsCollectMilestonesPopup popup, IReadOnlyList<TeamGameCycleMilestoneModel> milestones, List<List<RewardModel>> rewardList, System.Threading.CancellationToken token);
    }
}
