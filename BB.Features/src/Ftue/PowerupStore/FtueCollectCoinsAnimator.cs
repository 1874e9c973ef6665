/*
 * Plays the tutorial reward animation, in which coins fly from a popup placeholder into the coins
 * widget, with a star burst at each end. RegisterAnimationAsync hands a closure to the visit
 * animator, which later calls it with the coins widget view. Result exposes that animator's
 * completion. The called path moves the widget's content onto the caller's overlay, then runs the
 * source stars and all coin flights at the same time. Afterwards it detaches the content and
 * restores its draw order and saved position in a finally block. Only the first coin's arrival
 * starts the widget's collect animation and the destination stars; later coins launch staggered by
 * coinsFlyDelayMs times their index.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.UI;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtueCollectCoinsAnimator : IFtueCollectCoinsAnimator
    {
        /// <summary>
        /// Supplies the coins widget view and decides when the registered animation runs, so
        /// nothing here plays on its own.
        /// </summary>
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;

        public FtueCollectCoinsAnimator(IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator)
        {
            _coinsVisitAnimator = coinsVisitAnimator;
        }

        /// <summary>
        /// Callers await this after RegisterAnimationAsync to learn when the widget animation has
        /// finished.
        /// </summary>
        public Task Result => _coinsVisitAnimator.Result;

        public Task<IDisposable> RegisterAnimationAsync(
            IReadOnlyList<IFtuePowerupsCoinView> coinViews,
            IFtuePowerupsStarsView starsFromView,
            IFtuePowerupsStarsView starsToView,
            ContainerNode fromNode,
            int coinsFlyDelayMs,
            IViewContext viewContext,
            CancellationToken cancellationToken
        )
        {
            // The local function captures every argument; no view is touched until the visit
            // animator calls it with the widget view.
            return _coinsVisitAnimator.RegisterAnimationAsync(CollectAsync);

            Task CollectAsync(ICoinsWidgetView widgetView)
            {
                return PlayAnimationInternalAsync(
                    coinViews,
                    starsFromView,
                    starsToView,
                    widgetView,
                    fromNode,
                    coinsFlyDelayMs,
                    viewContext,
                    cancellationToken
                );
            }
        }

        private static async Task PlayAnimationInternalAsync(
            IReadOnlyList<IFtuePowerupsCoinView> coinViews,
            IFtuePowerupsStarsView starsFromView,
            IFtuePowerupsStarsView starsToView,
            ICollectibleView widgetView,
            ContainerNode fromNode,
            int coinsFlyDelayMs,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // The parent and draw order are read before detaching, because after
            // RemoveFromParentSavingPosition the content no longer reports its original parent.
            var widgetViewContent = widgetView.Content;
            var widgetParent = (ContainerNode)widgetViewContent.Parent;
            var originalDrawOrder = widgetViewContent.DrawOrder;
            // The returned handle is kept until the finally block, where it is disposed after the
            // content has left the overlay.
            var position = widgetViewContent.RemoveFromParentSavingPosition();
            var overlay = viewContext.View;

            try
            {
                // Adding the content last to the overlay makes the widget draw over the popup
                // while coins fly into it.
                overlay.AddChildAsLast(widgetViewContent);

                // Half the bounding height is used on both axes; for example, a height of 40 gives
                // (20, 20).
                var widgetRadius = new Vector2D(
                    widgetViewContent.BoundingRect.Height / 2,
                    widgetViewContent.BoundingRect.Height / 2
                );

                // Converts the old parent's world position into the overlay's local space, so the
                // widget stays where it was on screen.
                var widgetParentWorldPosition = overlay.TransformModel.InvertTransformVector(
                    widgetParent.TransformModel.WorldTransform.Position
                );
                // Adding the radius to the position while also setting the origin to that radius
                // keeps the top-left corner in place. Any scaling in the collect animation then
                // pivots around the point (20, 20) from the example.
                widgetViewContent.TransformModel.Position = widgetParentWorldPosition + widgetRadius;
                widgetViewContent.TransformModel.Origin = widgetRadius;

                await PlayAnimationAsync(
                    coinViews,
                    starsFromView,
                    starsToView,
                    widgetView,
                    fromNode,
                    coinsFlyDelayMs,
                    token
                );
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                // do nothing
            }
            finally
            {
                // This runs after success, after a swallowed cancellation and after any other
                // exception; those other exceptions still propagate once restoration is done.
                widgetViewContent.RemoveFromParent();
                widgetViewContent.DrawOrder = originalDrawOrder;
                position.DisposeIfNotNull();
            }
        }

        private static Task PlayAnimationAsync(
            IReadOnlyList<IFtuePowerupsCoinView> coinViews,
            IFtuePowerupsStarsView starsFromView,
            IFtuePowerupsStarsView starsToView,
            ICollectibleView widgetView,
            ContainerNode fromNode,
            int coinsFlyDelayMs,
            CancellationToken token
        )
        {
            // Both tasks start before anything is awaited, so the stars and the coins run at the
            // same time; WhenAll waits for both.
            var starsTask = AnimateStarsAsync(fromNode, starsFromView, token);
            var coinsTask = AnimateCoinsAsync(coinViews, starsToView, widgetView, fromNode, coinsFlyDelayMs, token);

            return Task.WhenAll(starsTask, coinsTask);
        }

        private static async Task AnimateStarsAsync(
            ContainerNode containerNode,
            IFtuePowerupsStarsView starsView,
            CancellationToken token
        )
        {
            // After AddChild the stars' parent is the container, so this places the stars at the
            // container's own world position expressed in local space.
            containerNode.AddChild(starsView);
            starsView.Content.TransformModel.Position = starsView
                .Content
                .Parent
                .CalculateWorldToLocal(containerNode.TransformModel.WorldTransform.Position);
            await starsView.PlayAsync().WithFastCancellationSafe(token);
            // Removal happens only once PlayAsync has been awaited without throwing.
            containerNode.RemoveChild(starsView, ComponentRemoveMode.Immediate);
        }

        private static Task AnimateCoinsAsync(
            IReadOnlyList<IFtuePowerupsCoinView> coinViews,
            IFtuePowerupsStarsView starsToView,
            ICollectibleView widget,
            AbstractNode fromNode,
            int coinsFlyDelayMs,
            CancellationToken token
        )
        {
            var coinAnimations = new List<Task>(coinViews.Count);
            for (var i = 0; i < coinViews.Count; i++)
            {
                var coinView = coinViews[i];
                // Only the first coin carries the follow-up: after its flight, the widget collect
                // animation and the destination stars play together. With zero coins, WhenAll
                // completes at once and neither of them plays.
                if (i == 0)
                {
                    var addStarsTask = new Flow(token, $"ftue PU's store animation flow")
                        .WithTask(() => FlyRewardAnimationAsync(coinView, widget.Content, fromNode, 0, 0, token))
                        .WithTask(() => Task.WhenAll(widget.CollectAnimationAsync(), AnimateStarsAsync(widget.Content, starsToView, token)))
                        .Run();
                    coinAnimations.Add(addStarsTask);
                }
                else
                {
                    // Each later coin has a delay of coinsFlyDelayMs times its index. For example,
                    // 100 ms with three coins gives delays of 0, 100 and 200 ms and draw orders of
                    // MaxValue, MaxValue-1 and MaxValue-2.
                    var task = FlyRewardAnimationAsync(coinView, widget.Content, fromNode, coinsFlyDelayMs * i, i, token);
                    coinAnimations.Add(task);
                }
            }

            return Task.WhenAll(coinAnimations);
        }

        private static async Task FlyRewardAnimationAsync(
            IFtuePowerupsCoinView coinView,
            ContainerNode toNode,
            AbstractNode fromNode,
            int delay,
            int order,
            CancellationToken token
        )
        {
            // The timer and the move action both use the target node's frame pulse, so they tick
            // together.
            var framePulse = toNode.GetFramePulse();
            toNode.AddChildWithDrawOrder((IContentView)coinView, int.MaxValue - order);
            // The coin starts at fromNode's world position, converted into the local space of its
            // new parent, which is toNode.
            coinView.Content.TransformModel.Position = coinView
                .Content
                .Parent
                .CalculateWorldToLocal(fromNode.TransformModel.WorldTransform.Position);

            // Steps: wait the delay, play the start state, then run the move action and the fly
            // state at the same time, and finally play the end state.
            await new Flow(token, $"FlyRewardAnimationAsync")
                .WithTask(() => MonosyneTimer.WaitSafeAsync(delay, framePulse, token))
                .WithTask(() => coinView.MoveInAsync().WithFastCancellationSafe(token))
                .WithTasks(
                    () => new []
                    {
                        ActionUtils.StartActionAsync(
                            ActionHelpers.GetMoveAction(coinView.Content, toNode, coinView.GetFlyDuration()),
                            framePulse,
                            token
                        ),
                        coinView.FlyAsync().WithFastCancellationSafe(token)
                    }
                )
                .WithTask(() => coinView.MoveOutAsync().WithFastCancellationSafe(token))
                .Run();

            // Reached only when the flow completes without throwing.
            coinView.RemoveFromParent(ComponentRemoveMode.Immediate);
        }
    }
}
