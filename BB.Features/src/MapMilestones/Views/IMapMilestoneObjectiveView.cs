/*
 * Objective view that owns disposables and raises a plus-button event carrying itself. It exposes
 * center and tooltip positions, and gives positions relative to a caller-supplied container node
 * for a reward by id and for two Bezier points. The remaining calls set its model, collected or
 * ready state, position and balloon side, and add reward views. It also plays fades, partial
 * fades, explosions and awaitable box-opening and completion animations.
 */
using BB.Assets;
using BB.Features.MapMilestones.Models;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneObjectiveView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// The sender is passed along so one handler can serve several objective views.
        /// </summary>
        event Action<IMapMilestoneObjectiveView> PlusButtonClicked;
        Vector2D CenterPosition { get; }
        Vector2D TooltipPosition { get; }

        /// <summary>
        /// The result is relative to the node passed in, so a caller animating on a different
        /// canvas asks with that canvas.
        /// </summary>
        Vector2D GetRewardRelativePositionById(long rewardId, ContainerNode node);
        Vector2D GetFirstBezierPointRelativePosition(ContainerNode node);
        Vector2D GetSecondBezierPointRelativePosition(ContainerNode node);

        void SetObjective(MapMilestoneObjectiveViewModel model);
        void SetCollected();
        void SetReadyToCollect();
        void SetPosition(float x, float y);
        void SetBalloonPositionToLeft();
        void AddReward(IMapMilestoneRewardView view);

        void FadeIn();
        void FadeOut();
        void ShowExpandButton();
        void ShowExplosion();
        void ShowBigExplosion();
        void PartialFadeIn();
        void PartialFadeOut();
        System.Threading.Tasks.Task PlayOpenBoxAnimationAsync();
        System.Threading.Tasks.Task PlayCompleteObjectiveAnimationAsync();
    }
}
