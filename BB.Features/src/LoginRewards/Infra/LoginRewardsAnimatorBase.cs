/*
 * Plays the login-rewards animation on a collectible widget. RegisterAnimationAsync gives the
 * visit animator a callback that receives the widget view. That callback moves the widget's
 * content into the view context's root at the same on-screen spot, flies each reward into it and
 * plays the collect and stars animations. It then returns the content to its saved place and draw
 * order. Result exposes the visit animator's Result task.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.LoginRewards.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Common.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Infra
{
    public class LoginRewardsAnimatorBase<TView> : ILoginRewardsAnimator
        where TView : ICollectibleView
    {
        private readonly IVisitAnimator<TView> _visitAnimator;

        public LoginRewardsAnimatorBase(IVisitAnimator<TView> visitAnimator)
        {
            _visitAnimator = visitAnimator;
        }

        public Task Result => _visitAnimator.Result;

        public Task<IDisposable> RegisterAnimationAsync(
            IReadOnlyList<ILoginRewardsWidgetItemView> widgetItemView,
            ILoginRewardsWidgetStarsView starsView,
            ContainerNode fromNode,
            int flyDelayMs,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The animation runs only when the visit animator invokes this callback with a widget
            // view. What the returned IDisposable does is decided by the animator.
            return _visitAnimator.RegisterAnimationAsync(
                widgetView => PlayAnimationAsync(widgetItemView, starsView, fromNode, flyDelayMs, viewContext, token,
                    widgetView));
        }

        private static async Task PlayAnimationAsync(
            IReadOnlyList<ILoginRewardsWidgetItemView> widgetItemView,
            ILoginRewardsWidgetStarsView starsView,
            AbstractNode fromNode,
            int flyDelayMs,
            IViewContext viewContext,
            CancellationToken token,
            ICollectibleView widgetView)
        {
            var widgetViewContent = widgetView.Content;
            var parentNode = widgetViewContent.Parent;

            // The draw order is saved here because it is restored in the finally block after the
            // content leaves the root.
            int originalDrawOrder = widgetViewContent.DrawOrder;

            // We need to temporarily put the collectible view in the root, so that coin animations
            // can appear over the cookie and also fly up to the top panel with the proper top position.
            // Do that in the cookie's world position, but after any widget transition finishes.
            var removeFromParent = widgetViewContent.RemoveFromParentSavingPosition();
            try
            {
                viewContext.View.AddChildAsLast(widgetViewContent);

                // Keep the center of the content as the origin.
                var halfSize = new Vector2D(widgetViewContent.BoundingRect.Height / 2,
                    widgetViewContent.BoundingRect.Height / 2);
                var relativePosition = viewContext.View.TransformModel.InvertTransformVector(
                    parentNode.TransformModel.WorldTransform.Position);

                // The parent's world position is converted into the root's local space. Adding
                // halfSize to the position while also setting halfSize as the origin keeps the
                // content at its previous screen spot, with transforms acting around its center.
                widgetViewContent.TransformModel.Position = relativePosition + halfSize;
                widgetViewContent.TransformModel.Origin = halfSize;

                await PlayAnimationInternalAsync(widgetItemView, starsView, widgetView, fromNode, flyDelayMs, token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                // noop
            }
            finally
            {
                // Cleanup happens in this order: remove the content from the root, restore its
                // draw order, then dispose the handle taken by RemoveFromParentSavingPosition.
                widgetViewContent.RemoveFromParent();
                widgetViewContent.DrawOrder = originalDrawOrder;

                removeFromParent.DisposeIfNotNull();
            }
        }

        private static Task PlayAnimationInternalAsync(
            IReadOnlyList<ILoginRewardsWidgetItemView> widgetItemView,
            ILoginRewardsWidgetStarsView starsView,
            ICollectibleView widgetView,
            AbstractNode fromNode,
            int flyDelayMs,
            CancellationToken token)
        {
            // The first reward flies with no delay and order 0. After it lands, the widget's
            // collect animation and the stars play together. Each later reward i starts after
            // flyDelayMs * i, so with 200 the second waits 200 and the third waits 400. An empty
            // list completes at once with no collect or stars animation.
            var tasks = new List<Task>(widgetItemView.Count);

            for (int i = 0; i < widgetItemView.Count; i++)
            {
                var rewardView = widgetItemView[i];
                if (i == 0)
                {
                    tasks.Add(new Flow(token)
                        .WithTask(() => FlyRewardAnimationAsync(rewardView, widgetView.Content, fromNode, 0, 0, token))
                        .WithTask(() =>
                            Task.WhenAll(widgetView.CollectAnimationAsync(),
                                AnimateStarsAsync(widgetView.Content, starsView, token)))
                        .Run());

                    continue;
                }

                tasks.Add(FlyRewardAnimationAsync(rewardView, widgetView.Content, fromNode, flyDelayMs * i, i, token));
            }

            return Task.WhenAll(tasks);
        }

        private static async Task FlyRewardAnimationAsync(ILoginRewardsWidgetItemView rewardsWidgetItemView, ContainerNode widgetViewContent, AbstractNode placeholderNode, int delay, int order,
            CancellationToken token)
        {
            var framePulse = widgetViewContent.GetFramePulse();
            // Each reward gets a distinct draw order counting down from int.MaxValue by its index.
            // For example, order 2 gets int.MaxValue - 2.
            widgetViewContent.AddChildWithDrawOrder(rewardsWidgetItemView, int.MaxValue - order);

            // The flow is given these steps in order. First it waits out the delay. Then it jumps
            // the reward to the placeholder with a zero-duration move and plays its move-in. Next
            // it moves the reward to the widget content over its fly duration while its fly
            // animation runs. Last it plays the move-out.
            await new Flow(token)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(delay, framePulse, token))
                .WithTask(() =>
                {
                    rewardsWidgetItemView.Content.GetMoveAction(placeholderNode, 0).StartAction(framePulse);
                    return rewardsWidgetItemView.MoveInAsync().WithFastCancellationSafe(token);
                })
                .WithTasks(() => new[]
                {
                    rewardsWidgetItemView.Content.GetMoveAction(widgetViewContent, rewardsWidgetItemView.GetFlyDuration())
                        .StartActionAsync(framePulse, token),

                    rewardsWidgetItemView.FlyAsync().WithFastCancellationSafe(token),
                })
                .WithTask(() => rewardsWidgetItemView.MoveOutAsync().WithFastCancellationSafe(token))
                .Run();

            // The reward is detached only after the flow completes. If the flow ends by throwing,
            // this line does not run.
            rewardsWidgetItemView.RemoveFromParent();
        }

        private static async Task AnimateStarsAsync(ContainerNode widgetViewContent,
            ILoginRewardsWidgetStarsView starsView, CancellationToken token)
        {
            widgetViewContent.AddChild(starsView);
            // AddChild makes the widget content the stars' parent. Converting the content's world
            // position into that parent's local space places the stars on the widget.
            starsView.Content.TransformModel.Position = starsView.Content.Parent.CalculateWorldToLocal(widgetViewContent.TransformModel.WorldTransform.Position);
            await starsView.PlayAsync().WithFastCancellationSafe(token);
            widgetViewContent.RemoveChild(starsView);
        }
    }
}
