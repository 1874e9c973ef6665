/*
 * Flies won rewards from a summary banner to the matching top-panel widget, and plays queued
 * elite-wheel unlock animations in priority order. Each Register*Async call wraps a flight in a
 * closure and hands it to the coins, credits or power-ups visit animator picked by reward type;
 * other reward types register nothing. A flight puts the fly item on the banner content at a start
 * position. It then runs an optional delay, followed by the item's show action and a curved move
 * to the widget alongside a particle animation. Finally it removes the item and awaits the
 * widget's collect animation, while the widget is shown above the banner. Unlock animations
 * collect in lists keyed by priority and later play as one sequence of steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations
{
    internal class RegularWheelAnimator : IRegularWheelAnimator
    {
        /// <summary>
        /// One visit animator per widget kind; both RegisterRewardAnimationInternalAsync and
        /// GetVisitorAnimationResultAsync switch on reward type to pick among these three.
        /// </summary>
        private readonly IVisitAnimator<ICoinsWidgetView> _coinsVisitAnimator;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;
        private readonly IVisitAnimator<IPowerUpsWidgetView> _powerupsVisitAnimator;
        
        /// <summary>
        /// RegisterEliteUnlockAnimation fills one list per priority, and
        /// PlayEliteUnlockAnimationsAsync reads it, so every registration must happen before
        /// playback is built.
        /// </summary>
        private readonly Dictionary<UnlockEliteWheelAnimationsPriority, List<AbstractAction>> _unlockEliteAnimations
            = new Dictionary<UnlockEliteWheelAnimationsPriority, List<AbstractAction>>();

        public RegularWheelAnimator(
            IVisitAnimator<ICoinsWidgetView> coinsVisitAnimator,
            IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator,
            IVisitAnimator<IPowerUpsWidgetView> powerupsVisitAnimator)
        {
            _coinsVisitAnimator = coinsVisitAnimator;
            _creditsVisitAnimator = creditsVisitAnimator;
            _powerupsVisitAnimator = powerupsVisitAnimator;
        }

        public Task<IDisposable> RegisterRegularRewardAnimationAsync(
            RewardType rewardType,
            IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            CancellationToken token)
        {
            // The closure only captures the arguments; the flight starts when the visit animator
            // invokes it with its widget view.
            Func<ICollectibleView, Task> playAnimationFunc = widgetView =>
                PlayTopPanelWidgetAnimationAsync(flyingReward, flyItemsConfig, scene, widgetView, false, false, token);

            return RegisterRewardAnimationInternalAsync(rewardType, playAnimationFunc);
        }

        /// <summary>
        /// Same as the regular case, but it starts from the banner's elite position with the elite
        /// particle animation.
        /// </summary>
        public Task<IDisposable> RegisterEliteRewardAnimationAsync(
            RewardType rewardType,
            IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            CancellationToken token)
        {
            Func<ICollectibleView, Task> playAnimationFunc = widgetView =>
                PlayTopPanelWidgetAnimationAsync(flyingReward, flyItemsConfig, scene, widgetView, true, false, token);

            return RegisterRewardAnimationInternalAsync(rewardType, playAnimationFunc);
        }

        /// <summary>
        /// Elite flight whose show and move start after one flight duration, e.g. with
        /// FlyItemFlyDurationMs of 600 the item appears at 600 ms, when a regular flight started at
        /// 0 would land.
        /// </summary>
        public Task<IDisposable> RegisterDelayedEliteRewardAnimationAsync(
            RewardType rewardType,
            IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            CancellationToken token)
        {
            Func<ICollectibleView, Task> playAnimationFunc = widgetView =>
                PlayTopPanelWidgetAnimationAsync(flyingReward, flyItemsConfig, scene, widgetView, true, true, token);

            return RegisterRewardAnimationInternalAsync(rewardType, playAnimationFunc);
        }

        /// <summary>
        /// One widget, two items: the regular item flies at once and the elite item one flight
        /// duration later, followed by a single collect animation.
        /// </summary>
        public Task<IDisposable> RegisterCombinedRewardsAnimationAsync(
            RewardType rewardType,
            IFlyItemView regularFlyingReward,
            IFlyItemView eliteFlyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            CancellationToken token)
        {
            Func<ICollectibleView, Task> playAnimationFunc = widgetView =>
                PlayTwoRewardsTopPanelWidgetAnimationAsync(regularFlyingReward, eliteFlyingReward, flyItemsConfig, scene, widgetView, token);

            return RegisterRewardAnimationInternalAsync(rewardType, playAnimationFunc);
        }

        /// <summary>
        /// Gives callers one awaitable per reward type; unsupported types get an already completed
        /// task so awaiting them does not block.
        /// </summary>
        public Task GetVisitorAnimationResultAsync(RewardType rewardType)
        {
            switch (rewardType)
            {
                case RewardType.Coins:
                    return _coinsVisitAnimator.Result;
                case RewardType.Credits:
                    return _creditsVisitAnimator.Result;
                case RewardType.Powerups:
                    return _powerupsVisitAnimator.Result;
                default:
                    return Task.CompletedTask;
            }
        }
        
        public void RegisterEliteUnlockAnimation(AbstractAction animation, UnlockEliteWheelAnimationsPriority priority)
        {
            // The list is created lazily on the first registration for a priority; later actions
            // with the same priority are appended in call order and will run together.
            if (!_unlockEliteAnimations.TryGetValue(priority, out var animationsGroup))
            {
                animationsGroup = new List<AbstractAction>();
                _unlockEliteAnimations[priority] = animationsGroup;
            }

            animationsGroup.Add(animation);
        }

        public Task PlayEliteUnlockAnimationsAsync(IFramePulse framePulse, CancellationToken token)
        {
            // Groups run in ascending priority; null or empty lists are dropped because a null
            // Count compared with > 0 is false; each remaining group becomes one step of the
            // sequence.
            var sequenceDefinition = _unlockEliteAnimations
                .OrderBy(kv => kv.Key)
                .Where(kv => kv.Value?.Count > 0)
                .SelectArray(kv => CreateAnimationStep(kv.Value));

            // With no registered steps, no Sequence is built and the returned task is already
            // complete.
            if (!sequenceDefinition.Any())
            {
                return Task.CompletedTask;
            }
            
            var sequence = new Sequence(sequenceDefinition);
            return sequence.StartActionAsync(framePulse, token);
        }

        private static AbstractAction CreateAnimationStep(IReadOnlyList<AbstractAction> stepAnimations)
        {
            // A lone action is used directly instead of being wrapped in a one-element Parallel.
            return stepAnimations.Count == 1
                ? stepAnimations[0]
                : new Parallel(stepAnimations);
        }

        private static async Task PlayTopPanelWidgetAnimationAsync(
            IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            ICollectibleView widget,
            bool isElite,
            bool needDelay,
            CancellationToken token)
        {
            // The delay is in milliseconds and is zero unless needDelay is set.
            var delayMilliseconds = needDelay ? flyItemsConfig.FlyItemFlyDurationMs : 0;

            Vector2D rewardPosition;
            AbstractAction particlesAction;
            
            // isElite chooses both the start position on the banner and which particle animation
            // accompanies the item.
            if (isElite)
            {
                rewardPosition = scene.EliteFlyingRewardPosition;
                particlesAction = scene.GetEliteRewardParticlesAnimation();
            }
            else
            {
                rewardPosition = scene.RegularFlyingRewardPosition;
                particlesAction = scene.GetRegularRewardParticlesAnimation();
            }

            // Disposing the returned handle ends the on-top display, so the widget stays above the
            // banner through the collect animation, and the handle is disposed even if the flow
            // throws.
            using (widget.DisplayWidgetOnTopOf(scene))
            {
                // The flight action is built inside the lambda, after the item has been placed, so
                // GetFlightAction reads the start position set by AddFlyingRewardToScene; the
                // banner content's frame pulse drives it.
                await new Flow(token, "Reward's flight to the top widget flow")
                    .WithVoid(() => AddFlyingRewardToScene(flyingReward, scene.Content, rewardPosition))
                    .WithTask(() =>
                        GetRewardsFlightAction(flyingReward, flyItemsConfig, widget.Content, particlesAction, delayMilliseconds)
                            .StartActionAsync(scene.Content.GetFramePulse(), token))
                    .WithVoid(() => flyingReward.RemoveFromParent())
                    .WithTask(widget.CollectAnimationAsync)
                    .Run();
            }
        }

        private static async Task PlayTwoRewardsTopPanelWidgetAnimationAsync(
            IFlyItemView regularFlyingReward,
            IFlyItemView eliteFlyingReward,
            FlyItemsConfig flyItemsConfig,
            IRegularSummaryBannerView scene,
            ICollectibleView widget,
            CancellationToken token)
        {
            // The elite delay equals one flight duration, so the elite item sets off as the
            // regular item lands.
            var delayMilliseconds = flyItemsConfig.FlyItemFlyDurationMs;

            using (widget.DisplayWidgetOnTopOf(scene))
            {
                // Both items are placed before the flight step, and both flight actions are
                // started in that one step; the regular one ends with its hide action, and removal
                // and collect come after that step.
                await new Flow(token, "Two rewards' flight to the top widget flow")
                    .WithVoid(() => AddFlyingRewardToScene(regularFlyingReward, scene.Content,
                        scene.RegularFlyingRewardPosition))
                    .WithVoid(() => AddFlyingRewardToScene(eliteFlyingReward, scene.Content,
                        scene.EliteFlyingRewardPosition))
                    .WithTasks(() => new[]
                    {
                        new Sequence(
                                GetRewardsFlightAction(regularFlyingReward, flyItemsConfig, widget.Content,
                                    scene.GetRegularRewardParticlesAnimation(), 0),
                                regularFlyingReward.GetHideAction())
                            .StartActionAsync(scene.Content.GetFramePulse(), token),
                        GetRewardsFlightAction(eliteFlyingReward, flyItemsConfig, widget.Content,
                                scene.GetEliteRewardParticlesAnimation(), delayMilliseconds)
                            .StartActionAsync(scene.Content.GetFramePulse(), token)
                    })
                    .WithVoid(() => regularFlyingReward.RemoveFromParent())
                    .WithVoid(() => eliteFlyingReward.RemoveFromParent())
                    .WithTask(widget.CollectAnimationAsync)
                    .Run();
            }
        }

        /// <summary>
        /// Builds delay, then show-then-move in parallel with the particles; e.g. a 600 ms delay
        /// with a 600 ms move takes 600 ms plus the longer of show-plus-move and the particle
        /// animation.
        /// </summary>
        private static Sequence GetRewardsFlightAction(
            IFlyItemView flyingReward,
            FlyItemsConfig flyItemsConfig,
            AbstractNode target,
            AbstractAction particlesAction,
            float delayMilliseconds)
        {
            return new Sequence(
                new EmptyIntervalAction(delayMilliseconds),
                new Parallel(
                    // перелет самой награды и появление ее в виде иконки
                    new Sequence(
                        flyingReward.GetShowAction(),
                        GetFlightAction(flyingReward, flyItemsConfig.FlyItemFlyDurationMs, target)
                    ),
                    // перелет сопровождающих частиц
                    particlesAction
                )
            );
        }

        private static AbstractAction GetFlightAction(IFlyItemView flyingReward, int flyDurationMs, AbstractNode target)
        {
            // Positions are read when the action is created, not when it starts running.
            var from = flyingReward.Content.TransformModel.Position;
            var to = target.TransformModel.Position;

            return new QuadraticBezierMoveAction(flyingReward.Content, flyDurationMs, from,
                CalculateMiddlePosition(from, to), to);
        }
        
        /// <summary>
        /// Builds the curve's control point by pushing the midpoint sideways by a quarter of the
        /// flight length; e.g. from (0,0) to (100,0) the direction is (1,0), the perpendicular is
        /// (0,-1), the midpoint is (50,0) and the result is (50,-25).
        /// </summary>
        private static Vector2D CalculateMiddlePosition(Vector2D fromPosition, Vector2D toPosition)
        {
            // Рассчитываем перпендикуляр в точке начала полета
            Vector2D Perpendicular()
            {
                var direction = toPosition - fromPosition;
                Vector2D.Normalize(ref direction, ref direction);
                // Swapping the components and negating the new Y turns the unit direction by a
                // right angle, keeping length 1.
                return new Vector2D(direction.Y, -direction.X);
            }

            var perpendicular = Perpendicular();

            // Длина перелета
            var difference = fromPosition - toPosition;
            var distance = Vector2D.Length(ref difference);
            
            // Because the perpendicular has unit length, the sideways offset scales with distance,
            // so long and short flights bend in the same proportion.
            return (fromPosition + toPosition) * 0.5f + perpendicular * (distance / 4f);
        }

        private static void AddFlyingRewardToScene(IContentView reward, ContainerNode scene, Vector2D position)
        {
            // The item is attached first and positioned after, so the position applies to the node
            // now in the banner content.
            scene.AddChildAsLast(reward);
            reward.Content.TransformModel.Position = position;
        }

        /// <summary>
        /// Awaits the chosen visit animator's registration and returns its disposable; for any
        /// other reward type the closure is discarded and Disposable.NullDisposable is returned.
        /// </summary>
        private async Task<IDisposable> RegisterRewardAnimationInternalAsync(
            RewardType rewardType,
            Func<ICollectibleView, Task> playAnimationFunc)
        {
            switch (rewardType)
            {
                case RewardType.Coins:
                    return await _coinsVisitAnimator.RegisterAnimationAsync(playAnimationFunc);
                case RewardType.Credits:
                    return await _creditsVisitAnimator.RegisterAnimationAsync(playAnimationFunc);
                case RewardType.Powerups:
                    return await _powerupsVisitAnimator.RegisterAnimationAsync(playAnimationFunc);
                default:
                    return Disposable.NullDisposable;
            }
        }
    }
}
