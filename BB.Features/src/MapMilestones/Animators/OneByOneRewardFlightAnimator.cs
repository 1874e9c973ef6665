/*
 * Animates a reward flying from a map milestone objective to a collectible widget as a stream of
 * up to four copies. The copies are created on a background thread and stacked above the existing
 * canvas children. They launch one after another along the same cubic Bezier path, each starting
 * when the previous flight ends or a 75 wait on the frame pulse elapses, whichever comes first.
 * Only the first copy plays the pre-fly animation and raises WidgetReached. A finally block
 * removes or disposes every created copy.
 */
using BB.Assets;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using static Core.Utils.TaskExtensions;

namespace BB.Features.MapMilestones.Animators
{
    public class OneByOneRewardFlightAnimator : IRewardFlightAnimator
    {
        public event Action<IAnimationContext> WidgetReached = delegate { };
        private readonly IMapMilestoneViewsFactory _viewsFactory;

        public OneByOneRewardFlightAnimator(IMapMilestoneViewsFactory viewsFactory)
        {
            _viewsFactory = viewsFactory;
        }

        public async Task PlayAsync(
            RewardModel rewardModel,
            IMapMilestoneObjectiveView objectiveView,
            ICollectibleView destinationView,
            IAnimationContext context
        )
        {
            var canvas = context.Canvas;
            var token = context.Token;
            var framePulse = context.FramePulse;

            // Four views are requested; fewer may come back if creation fails or the token is
            // cancelled.
            var flyRewards =
                await CreateFlyRewardViewsAsync(rewardModel, 4, canvas, token);

            try
            {
                // Views created before cancellation are still cleaned up by the finally block.
                if (token.IsCancellationRequested || flyRewards.IsNullOrEmpty())
                {
                    return;
                }

                var flyRewardIndex = 0;
                var flyReward = flyRewards[flyRewardIndex];

                // p0 is the reward's spot on the objective, p1 and p2 are the Bezier control
                // points, and p3 is the collect position, all relative to the canvas.
                var p0 = objectiveView.GetRewardRelativePositionById(rewardModel.Id, canvas);
                var p1 = objectiveView.GetFirstBezierPointRelativePosition(canvas);
                var p2 = objectiveView.GetSecondBezierPointRelativePosition(canvas);
                var p3 = destinationView.GetRelativeCollectPosition(canvas);

                canvas.AddChild(flyReward);
                flyReward.SetPosition(p0);


                await flyReward.PlayPreFlyAnimationAsync().WithFastCancellation(token);
                // WhenAny moves on to the next copy when either the flight ends or the wait
                // elapses, leaving an unfinished flight running.
                await Task.WhenAny(
                    ShowSingleRewardFlyAnimationAsync(flyReward, true, p0, p1, p2, p3, framePulse, token, context),
                    GameTimer.Wait(75, framePulse, token));

                // Fewer than two views skips the loop and the final await, since both assume a
                // view after the first.
                if (flyRewards.Count < 2)
                {
                    return;
                }

                flyRewardIndex++;
                // The loop stops one short of the end so the last view can be awaited in full. For
                // example, with 4 views, indices 1 and 2 use WhenAny and index 3 is awaited below.
                for (; flyRewardIndex < flyRewards.Count - 1; flyRewardIndex++)
                {
                    flyReward = flyRewards[flyRewardIndex];
                    canvas.AddChild(flyReward);
                    await Task.WhenAny(
                        ShowSingleRewardFlyAnimationAsync(flyReward, false, p0, p1, p2, p3, framePulse, token, context),
                        GameTimer.Wait(75, framePulse, token));
                }

                // After the loop flyRewardIndex equals Count - 1, which is the last view.
                flyReward = flyRewards[flyRewardIndex];
                canvas.AddChild(flyReward);
                await ShowSingleRewardFlyAnimationAsync(flyReward, false, p0, p1, p2, p3, framePulse, token, context);
            }
            finally
            {
                // Attached views are removed with immediate disposal; views never added to the
                // canvas are disposed directly.
                foreach (var flyRewardView in flyRewards)
                {
                    if (flyRewardView.HasParent())
                    {
                        canvas.RemoveChild(flyRewardView, ComponentRemoveMode.DisposeImmediately);
                    }
                    else
                    {
                        flyRewardView.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Flies one view along the Bezier path while its sparkles and fly animation play,
        /// optionally raises WidgetReached on arrival, then shows the arrival sparkles and fades
        /// the view out.
        /// </summary>
        private async Task ShowSingleRewardFlyAnimationAsync(
            IMapMilestoneObjectiveFlyRewardView flyReward,
            bool fireWidgetReached,
            Vector2D p0,
            Vector2D p1,
            Vector2D p2,
            Vector2D p3,
            IFramePulse framePulse,
            CancellationToken token,
            IAnimationContext context)
        {
            // With a linear time function, the curve parameter advances evenly over FlyDuration.
            var moveAction = new CubicBezierMoveAction(
                    flyReward.Content,
                    flyReward.FlyDuration,
                    p0,
                    p1,
                    p2,
                    p3)
                .WithTimeFunction(Linear.LinearOnUnitInterval);

            // All three must finish before the arrival step; WithFastCancellation lets the token
            // end the wait early.
            await Task.WhenAll(
                    flyReward.ShowSparklesAsync(false),
                    flyReward.PlayFlyAnimationAsync(),
                    ActionUtils.StartActionAsync(moveAction, framePulse, token))
                .WithFastCancellation(token);

            if (fireWidgetReached)
            {
                WidgetReached(context);
            }

            await Task.WhenAll(flyReward.ShowSparklesAsync(true), flyReward.FadeAwayAsync())
                .WithFastCancellation(token);
        }

        private async Task<IReadOnlyList<IMapMilestoneObjectiveFlyRewardView>> CreateFlyRewardViewsAsync(
            RewardModel model, int amount, ContainerNode canvas, CancellationToken token)
        {
            var views = new List<IMapMilestoneObjectiveFlyRewardView>();
            // New views are placed above the highest draw order currently on the canvas.
            var maxDrawOrder = canvas.Children.Max(c => c.DrawOrder);

            for (var i = 0; i < amount; i++)
            {
                var result = await AsyncOps.TryOnBackgroundThread(
                    () => _viewsFactory.CreateObjectiveFlyRewardView(model), token);

                if (result.IsCompleted)
                {
                    // Earlier views get higher draw orders. For example, with maxDrawOrder 10 and
                    // amount 4, view 0 gets 14 and view 3 gets 11, so the first flier draws on
                    // top.
                    result.Result.Content.DrawOrder = maxDrawOrder + amount - i;
                    views.Add(result.Result);
                }

                // Cancellation stops further creation, and the views already made are returned so
                // the caller can dispose them.
                if (token.IsCancellationRequested)
                {
                    break;
                }
            }

            return views;
        }
    }
}
