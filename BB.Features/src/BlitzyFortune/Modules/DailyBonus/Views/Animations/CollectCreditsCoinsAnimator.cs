/*
 * Plays the flight of daily bonus coin and credit items from their placeholders in the popup to
 * the matching top panel widgets. Each register method hands a closure to the widget's visit
 * animator and returns the registration handle. The animator later calls that closure with the
 * widget view, and its Result tasks are exposed for callers to await. Items of one type start one
 * after another with a configured gap. Each flies along a quadratic Bezier curve while scaling
 * and, after a delay, twisting, then hides and triggers the widget's collect animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.Animations
{
    internal class CollectCreditsCoinsAnimator : ICollectCreditsCoinsAnimator
    {
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        
        public CollectCreditsCoinsAnimator(IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator,
            IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator)
        {
            _coinsVisitAnimator = coinsVisitAnimator;
            _creditsVisitAnimator = creditsVisitAnimator;
        }
        
        public Task CoinsAnimationResult => _coinsVisitAnimator.Result;
        public Task CreditsAnimationResult => _creditsVisitAnimator.Result;

        /// <summary>
        /// The closure captures the view, items, config and token. Nothing plays until the visit
        /// animator invokes it with the coins widget.
        /// </summary>
        public Task<IDisposable> RegisterCoinsAnimationAsync(IDailyBonusView dailyBonusView, IFlyItemView[] coinsFlyItemsViews, DailyBonusViewConfig dailyBonusConfig, CancellationToken token)
        {
            return _coinsVisitAnimator.RegisterAnimationAsync(widgetView => PlayFlyCoinsAnimationAsync(widgetView, dailyBonusView, coinsFlyItemsViews, dailyBonusConfig, token));
        }

        public Task<IDisposable> RegisterCreditsAnimationAsync(IDailyBonusView dailyBonusView, IFlyItemView[] creditsFlyItemsViews, DailyBonusViewConfig dailyBonusConfig, CancellationToken token)
        {
            return _creditsVisitAnimator.RegisterAnimationAsync(widgetView => PlayFlyCreditsAnimationAsync(widgetView, dailyBonusView, creditsFlyItemsViews, dailyBonusConfig, token));
        }

        private static async Task PlayFlyCoinsAnimationAsync(ICoinsWidgetView widget, IDailyBonusView dailyBonusView, IFlyItemView[] coinsFlyItemsViews, DailyBonusViewConfig dailyBonusConfig, CancellationToken token)
        {
            // Returns before the widget is raised above the popup when there are no items or the
            // token is already cancelled.
            if (coinsFlyItemsViews.Length == 0 || token.IsCancellationRequested) return;
            
            // The widget is shown over the popup only until every coin item has finished, when the
            // returned handle is disposed.
            using (widget.DisplayWidgetOnTopOf(dailyBonusView))
            {
                dailyBonusView.PlayCoinsPlaceholderStarsAnimation(); 
                await PlayFlyItemAnimationAsync(widget, coinsFlyItemsViews, dailyBonusView.Content, dailyBonusView.CoinsPlaceholder, dailyBonusConfig, token);
            }
        }
        
        private static async Task PlayFlyCreditsAnimationAsync(ICreditsWidgetView widget, IDailyBonusView dailyBonusView, IFlyItemView[] creditsFlyItemsViews, DailyBonusViewConfig dailyBonusConfig, CancellationToken token)
        {
            // Same guard and sequence as the coins path, but using the credits widget and credits
            // placeholder.
            if (creditsFlyItemsViews.Length == 0 || token.IsCancellationRequested) return;
            
            using (widget.DisplayWidgetOnTopOf(dailyBonusView))
            {
                dailyBonusView.PlayCreditsPlaceholderStarsAnimation(); 
                await PlayFlyItemAnimationAsync(widget, creditsFlyItemsViews, dailyBonusView.Content, dailyBonusView.CreditsPlaceholder, dailyBonusConfig, token);
            }
        }

        private static async Task PlayFlyItemAnimationAsync(
            IAmountView widget,
            IFlyItemView[] flyItems,
            ContainerNode flyCanvas,
            AbstractNode fromNode,
            DailyBonusViewConfig dailyBonusConfig,
            CancellationToken token)
        {
            var flyItemsCount = flyItems.Length;
            var widgetAnimationTasks = new Task[flyItemsCount];
            for (var i = 0; i < flyItemsCount; i++)
            {
                // Flights are started without being awaited, so they overlap. Example: with three
                // items and a 200 ms gap, they start at about 0, 200 and 400 ms, and another 200
                // ms wait follows the last one.
                widgetAnimationTasks[i] = PlayFlyToTopPanelWidgetAnimationAsync(widget, flyItems[i], flyCanvas, fromNode, dailyBonusConfig, token);
                await WaitAsync(dailyBonusConfig.DelayBetweenFlyItemsMs, flyCanvas.GetFramePulse(), token);
                // On cancellation the method returns without awaiting the flights already started.
                if (token.IsCancellationRequested) return;
            }
            
            await Task.WhenAll(widgetAnimationTasks);
        }
        
        private static async Task PlayFlyToTopPanelWidgetAnimationAsync(
            IAmountView widget,
            IFlyItemView flyItem,
            ContainerNode flyCanvas,
            AbstractNode fromNode,
            DailyBonusViewConfig dailyBonusConfig,
            CancellationToken token)
        {
            // The item sits on the popup content only for this flight and is removed, in deferred
            // mode, when the flow ends.
            using (AddFlyItemToFlyCanvas(flyItem, flyCanvas))
            {
                //global to canvas points
                var canvasPointFrom = fromNode.CalculateRelativePosition(flyCanvas);
                var canvasPointTo = widget.Content.CalculateRelativePosition(flyCanvas);
                // The control point is the start-to-end segment scaled by the item's coefficient,
                // rotated about the start by its angle in degrees.
                var bezierPointSegment = CalculateQuadraticBezierPointPosition(canvasPointFrom, canvasPointTo, flyItem.BezierPointSegmentLengthCoefficient, flyItem.BezierPointSegmentRotationAngle);
                
                var flyItemNode = flyItem.Content;
                var flyDuration = flyItem.FlyDurationMs;
                
                // Movement and scaling share the item's fly duration and run in parallel. The
                // twist runs alongside them, and all of them must finish before the item hides.
                var moveAction = new QuadraticBezierMoveAction(flyItemNode, flyDuration, canvasPointFrom, bezierPointSegment, canvasPointTo);
                var framePulse = flyCanvas.GetFramePulse();
                // Show, fly, hide and then play the widget's collect animation, each step waiting
                // for the previous one under the same token.
                await new Flow(token, "DailyBonus fly rewards animation flow")
                    .WithVoid(flyItem.Show)
                    .WithTask(() => Task.WhenAll(
                        new ParallelInterval(new AbstractIntervalAction[]
                            {
                                moveAction,
                                flyItemNode.GetScaleAction(
                                    new Vector2D(dailyBonusConfig.FlyItemScaleCoefficient, dailyBonusConfig.FlyItemScaleCoefficient), flyDuration)
                            })
                            .StartActionAsync(framePulse, token),
                        StartTwistFlyItemAsync(flyItem, dailyBonusConfig, framePulse, token)))
                    .WithVoid(flyItem.Hide)
                    .WithTask(() => widget.CollectAnimationAsync().WithFastCancellationSafe(token))
                    .Run();
            }
        }

        /// <summary>
        /// The twist starts after its own delay, counted from the start of the flight. A
        /// cancellation during that delay skips the twist.
        /// </summary>
        private static async Task StartTwistFlyItemAsync(IFlyItemView flyItem, DailyBonusViewConfig dailyBonusConfig, IFramePulse framePulse, CancellationToken token)
        {
            await WaitAsync(dailyBonusConfig.FlyItemDelayBeforeTwistingMs, framePulse, token);
            if (token.IsCancellationRequested) return;
                
            flyItem.Twist();
        }

        private static IDisposable AddFlyItemToFlyCanvas(IFlyItemView flyItem, ContainerNode flyCanvas)
        {
            flyCanvas.AddChild(flyItem);
            // Gives the item the highest possible draw order among the canvas children.
            flyItem.Content.DrawOrder = int.MaxValue;
            // Disposing the handle removes the item in deferred mode rather than at once.
            return new DisposableSource(() => flyCanvas.RemoveChild(flyItem, ComponentRemoveMode.Deferred));
        }
        
        private static Vector2D CalculateQuadraticBezierPointPosition(Vector2D fromPosition, Vector2D toPosition, float biezierPointSegmentLengthCoefficient, int biezierPointSegmentRotationAngle)
        {
            // Adding and then subtracting fromPosition leaves (to - from) * k, which is rotated
            // and shifted back to the start. Example: from (2,2) to (12,2) with k 0.5 and angle 0
            // gives (5,0) + (2,2) = (7,2), the midpoint. A nonzero angle swings that point around
            // (2,2).
            return Vector2D.Rotate(((toPosition - fromPosition) * biezierPointSegmentLengthCoefficient + fromPosition) - fromPosition, MathHelper.ToRadians(biezierPointSegmentRotationAngle)) + fromPosition;
        }

        private static Task WaitAsync(int duration, IFramePulse framePulse, CancellationToken token)
        {
            // A non-positive duration yields a completed task. Otherwise the wait runs on the
            // given frame pulse and can be cut short by the token.
            return duration > 0 ? MonosyneTimer.WaitSafeAsync(duration, framePulse, token) : Task.CompletedTask;
        }
    }
}
