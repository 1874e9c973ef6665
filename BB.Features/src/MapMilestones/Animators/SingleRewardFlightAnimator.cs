/*
 * Animates one reward copy flying in a straight line from its place on a milestone objective to
 * the collect position of a destination widget. The view is created on a background thread. If
 * creation fails, or the token is cancelled by then, the method returns, disposing any view that
 * was created. Otherwise it plays the pre-fly animation, then moves the view with cubic ease-in
 * while sparkles and the fly animation run. On arrival it raises WidgetReached, then shows the
 * arrival sparkles and fades out. Once added, the view is always removed from the canvas with
 * immediate disposal.
 */
using BB.Assets;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;
using static Monosyne.Vector2D;

namespace BB.Features.MapMilestones.Animators
{
    public class SingleRewardFlightAnimator : IRewardFlightAnimator
    {
        public event Action<IAnimationContext> WidgetReached = delegate { };
        private readonly IMapMilestoneViewsFactory _viewsFactory;

        public SingleRewardFlightAnimator(IMapMilestoneViewsFactory viewsFactory)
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
            var operationResult =
                await AsyncOps.TryOnBackgroundThread(() => _viewsFactory.CreateObjectiveFlyRewardView(rewardModel), token);

            // Cancellation is checked before the result, so a view finished just as the token
            // fired is disposed instead of shown.
            if (token.IsCancellationRequested)
            {
                if (operationResult.IsCompleted)
                {
                    operationResult.Result.Dispose();
                }

                return;
            }

            if (!operationResult.IsCompleted)
            {
                return;
            }

            var flyReward = operationResult.Result;

            var p0 = objectiveView.GetRewardRelativePositionById(rewardModel.Id, canvas);
            var p1 = destinationView.GetRelativeCollectPosition(canvas);

            canvas.AddChildAsLast(flyReward);
            flyReward.SetPosition(p0);

            // Everything after the view joins the canvas sits inside try, so the finally removes
            // it on cancellation or error.
            try
            {
                // Position is interpolated linearly from p0 to p1, while the cubic ease-in time
                // function makes the view start slowly and speed up over FlyDuration.
                var moveAction = new MoveFromToPositionAction(flyReward.Content, p0, p1)
                    .WithInterpolateFunction(LinearInterpolationDelegate)
                    .WithTimeFunction(Cubic.EaseInOnUnitIntervalDelegate)
                    .WithDuration(flyReward.FlyDuration);

                await flyReward.PlayPreFlyAnimationAsync().WithFastCancellation(token);
                await Task.WhenAll(flyReward.ShowSparklesAsync(false),
                        moveAction.StartActionAsync(framePulse, token),
                        flyReward.PlayFlyAnimationAsync())
                    .WithFastCancellation(token);

                // Raised once the move finishes, before the arrival sparkles and the fade.
                WidgetReached(context);

                await Task.WhenAll(flyReward.ShowSparklesAsync(true), flyReward.FadeAwayAsync())
                    .WithFastCancellation(token);
            }
            finally
            {
                canvas.RemoveChild(flyReward, ComponentRemoveMode.DisposeImmediately);
            }
        }
    }
}
