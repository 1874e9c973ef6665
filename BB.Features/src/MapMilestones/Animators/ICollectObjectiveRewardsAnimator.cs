/*
 * Disposable animator that plays reward collection over a canvas node, driven by a frame pulse and
 * cancellable by token. ShowAsync pairs each objective view model with its objective view and also
 * takes the ids of the collected objectives. The Collected event carries RewardModel values back
 * to subscribers.
 */
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Animators
{
    public interface ICollectObjectiveRewardsAnimator : IDisposable
    {
        event Action<RewardModel> Collected;

        Task ShowAsync(IReadOnlyList<KeyValuePair<MapMilestoneObjectiveViewModel, IMapMilestoneObjectiveView>> objectives, IReadOnlyList<int> collectedObjectiveIds,
            ContainerNode canvas, IFramePulse framePulse, CancellationToken token);
    }
}
