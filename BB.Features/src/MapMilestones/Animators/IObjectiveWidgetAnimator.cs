/*
 * Disposable animator. Register binds a canvas, frame pulse and token and returns an animation,
 * CanPlayFlyAnimation filters by reward type, and RewardReachedWidget reports each RewardModel
 * that arrives.
 */
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;

namespace BB.Features.MapMilestones.Animators
{
    public interface IObjectiveWidgetAnimator : IDisposable
    {
        event Action<RewardModel> RewardReachedWidget;
        bool CanPlayFlyAnimation(RewardType objectiveRewardType);
        IObjectiveWidgetAnimation Register(ContainerNode canvas, IFramePulse framePulse, CancellationToken token);
    }
}
