/*
 * Round-summary state for a big-win wheel reward. It builds a win animation view for the first
 * claimed reward, plays it, and flies several copies of the reward icon along curved paths from
 * the view's start point to that reward's component on the summary screen. Copies start one after
 * another with a configured delay and fly at the same time. Some copies end in sparkles, and only
 * the first one triggers the accrued-reward animation. After all copies land, the view hides and
 * the state exits.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Analytics;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Models;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary
{
    internal class BigWinWheelState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly BigWinWheelStateParameters _parameters;
        private readonly IBigWinViewsFactory _bigWinViewsFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _roundSummaryRewardsAnimationsFactory;
        private readonly IJackpotWheelAnalytics _analytics;

        public BigWinWheelState(BigWinWheelStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBigWinViewsFactory bigWinViewsFactory,
            IRoundSummaryRewardsAnimationsFactory roundSummaryRewardsAnimationsFactory,
            IJackpotWheelAnalytics analytics) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _bigWinViewsFactory = bigWinViewsFactory;
            _roundSummaryRewardsAnimationsFactory = roundSummaryRewardsAnimationsFactory;
            _analytics = analytics;
        }

        public override int Order => 73;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Only the first reward is shown, as taken by BigWinWheelStateParameters.
            var reward = _parameters.BigWinReward;
            
            var modViewResult = await _bigWinViewsFactory.CreateWheelWinSummaryAnimViewAsync(reward, CancellationToken);

            // A cancelled view creation ends the state through DoFinish, before any view is
            // attached.
            if (modViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = modViewResult.Result;

            StateView.SetView(modView);
            StateView.Static();
            
            // Both end points are converted to the local space of StateView.Content, because the
            // flying icons are added to that node.
            var from = StateView.Content.CalculateWorldToLocal(modView.GetFlyRewardStartPoint(reward.Type));
            var to = StateView.Content.CalculateWorldToLocal(View.GetComponent(reward.Type).RewardPosition);

            // The analytics call is the flow's first step, ahead of the play, fly and hide steps.
            await new Flow(CancellationToken, "BigWinJackpotWinSummaryFlow")
                .WithVoid(() => _analytics.SendRoundSummaryAnimation())
                .WithTask(() => modView.PlayAsync())
                .WithTask(() => ShowRewardsAnimationAsync(StateView.Content, from, to, reward, modView, CancellationToken))
                .WithTask(() => modView.HideAsync())
                .Run();

            DoExit();
        }

        private async Task ShowRewardsAnimationAsync(ContainerNode canvas, Vector2D from, Vector2D to, RewardModel reward, IBigWinWheelModAnimView modView, CancellationToken token)
        {
            var config = _parameters.Config;
            var flyRewardsNumber = config.FlyRewardsNumber;
            var flyRewardTasks = new Task[flyRewardsNumber];
            int rewardIndex;

            // The first copy starts without delay and is the only one with hasAccrual set, so the
            // accrued animation runs once. Slot 0 is always written, so FlyRewardsNumber must be
            // at least 1.
            flyRewardTasks[rewardIndex = 0] = StartFlyRewardAnimationAsync(canvas, from, to, reward, config.HasExplosion(rewardIndex), true, token);

            // Start calls are not awaited, so flights overlap. For example, with 3 copies and a
            // 100 ms delay, the copies start at about 0, 100 and 200 ms.
            for (rewardIndex = 1; rewardIndex < flyRewardsNumber; rewardIndex++)
            {
                await MonosyneTimer.WaitSafeAsync(config.FlyRewardDelayMs, canvas.Game.FramePulse, token);
                flyRewardTasks[rewardIndex] = StartFlyRewardAnimationAsync(canvas, from, to, reward, config.HasExplosion(rewardIndex), false, token);
            }
            
            // The static icon is hidden once the last copy has started, while the copies are still
            // in flight.
            modView.HideRewardIcon();
            // Waits for every copy. A copy that skipped on cancellation completes at once and does
            // not hold up the wait.
            await Task.WhenAll(flyRewardTasks);
        }

        private async Task StartFlyRewardAnimationAsync(ContainerNode canvas, Vector2D from, Vector2D to, RewardModel reward, bool hasExplosion, bool hasAccrual, CancellationToken token)
        {
            var flyRewardResult = await _bigWinViewsFactory.CreateFlyingRewardViewAsync(reward, token);

            // When view creation is cancelled, this copy simply does not fly.
            if (flyRewardResult.IsCancelled)
            {
                return;
            }

            var flyReward = flyRewardResult.Result;

            canvas.AddChild(flyReward);
            // Placed at the start point before the curved move begins, so the first frame does not
            // draw it at the origin.
            flyReward.Content.TransformModel.Position = from;

            // The curved flight runs first. The lambda that follows calls hide, sparkles and
            // accrual together, so all three start before any of them is awaited.
            await new Flow(CancellationToken, "BigWinSummaryFlyRewardFlow")
                .WithTask(() => CreateCurvedFlyAction(from, to, flyReward, reward.Options.IsBigWinJackpot).StartActionAsync(canvas.Game.FramePulse, token))
                .WithTasks(() => new[]
                {
                    flyReward.HideAsync(),
                    ShowSparklesAsync(canvas, to, hasExplosion),
                    StartAccrualAsync(canvas, reward, hasAccrual, token)
                })
                .Run();

            // Removed and disposed after its landing effects finish, so no icons remain on the
            // canvas.
            canvas.RemoveChild(flyReward, ComponentRemoveMode.Dispose);
        }

        private async Task ShowSparklesAsync(ContainerNode canvas, Vector2D position, bool hasExplosion)
        {
            // Copies without an explosion create no sparkles view.
            if (!hasExplosion)
            {
                return;
            }
            
            var operationView = await _bigWinViewsFactory.CreateSparklesViewAsync(CancellationToken);

            if (operationView.IsCancelled)
            {
                return;
            }

            var sparkles = operationView.Result;
            
            canvas.AddChild(sparkles);
            sparkles.Content.TransformModel.Position = position;
            
            await operationView.Result.AnimateAsync();
            
            canvas.RemoveChild(sparkles, ComponentRemoveMode.Dispose);
        }

        private Task StartAccrualAsync(ContainerNode canvas, RewardModel reward, bool hasAccrual, CancellationToken token)
        {
            // Completes at once unless this copy carries accrual and the factory actually produces
            // an accrued-reward action.
            if (!hasAccrual || !_roundSummaryRewardsAnimationsFactory.TryCreateAccruedRewardAnimation(reward, View, RoundSummaryContext, out var action))
            {
                return Task.CompletedTask;
            }
            
            return action.StartActionAsync(canvas.Game.FramePulse, token);
        }

        private AbstractAction CreateCurvedFlyAction(Vector2D from, Vector2D to, IBigWinFlyRewardView flyReward, bool isJackpot)
        {
            var config = _parameters.Config;
                
            // Jackpot rewards and regular rewards each have their own motion angle and curve
            // percentage in the config.
            var angle =  isJackpot ? config.JackpotFlyRewardMotionAngle : config.RegularFlyRewardMotionAngle;
            var curvePercentage =  isJackpot ? config.JackpotFlyRewardCurvePercentage : config.RegularFlyRewardCurvePercentage;
            
            var intermediatePoint =
                BezierMovementActionUtils.CalculateCurvedMovementIntermediatePoint(from, to, angle, curvePercentage);

            // A quadratic Bezier from start to end through the computed control point, with linear
            // timing. Its length is the view's FlyDurationMs, so the motion lasts as long as the
            // icon's own fly animation.
            var moveAction = new QuadraticBezierMoveAction(flyReward.Content, flyReward.FlyDurationMs, from, intermediatePoint, to)
                .WithTimeFunction(Linear.LinearOnUnitInterval);
                
            // The move and the icon's Fly state switch run in parallel.
            return new Parallel(moveAction, new FuncIntervalAction(flyReward.Fly, true));
        }

        public class BigWinWheelStateParameters : RoundSummaryStateParameters
        {
            public readonly BigWinRoundSummaryConfig Config;
            public readonly RewardModel BigWinReward;
            
            public BigWinWheelStateParameters(BigWinRoundSummaryConfig config, 
                IReadOnlyCollection<RewardModel> rewards) : base(rewards)
            {
                Config = config;
                // First throws on an empty collection; the factory only builds these parameters
                // when at least one reward was claimed.
                BigWinReward = rewards.First();
            }
        }
    }
}
