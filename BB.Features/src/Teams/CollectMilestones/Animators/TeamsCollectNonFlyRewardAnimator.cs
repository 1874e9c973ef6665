/*
 * Reward animator for rewards that do not fly to a widget: playing finishes at once, and hiding
 * the reward only hides the popup's reward view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.Teams.CollectMilestones.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Animators {
    
    internal sealed class TeamsCollectNonFlyRewardAnimator : ITeamsCollectNonFlyRewardAnimator {

        private readonly ITeamsCollectMilestonePopupRewardView _rewardView;

        public TeamsCollectNonFlyRewardAnimator(ITeamsCollectMilestonePopupRewardView rewardView) {
            _rewardView = rewardView;
        }

        public TeamsCollectAnimatorType Type => TeamsCollectAnimatorType.NonFly;

        public void Dispose() {
        }

        /// <summary>
        /// Returns an already completed task, so callers awaiting it continue at once; the canvas
        /// and token are not used.
        /// </summary>
        public Task PlayAsync(ContainerNode canvas, CancellationToken token) => Task.CompletedTask;

        public void HideReward() => _rewardView.Hide();
    }
}
