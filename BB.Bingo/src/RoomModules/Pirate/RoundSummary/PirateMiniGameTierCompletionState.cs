/*
 * Runs a round-summary step that shows a pirate mini-game tier being completed. On entry it takes
 * the first coins reward from the tier rewards, builds a view for that amount and places it in the
 * frame view. It then flies a capped trail of reward views from the view's origin to the summary's
 * coins slot, with an explosion there, and runs the accrued-reward animation. Last, it flies any
 * small-value rewards and hides the view. _modView is set during entry and is read by the helper
 * methods, which run only after that assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary
{
    internal class PirateMiniGameTierCompletionState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public class Parameters : RoundSummaryStateParameters
        {
            /// <summary>
            /// Supplies the fly timing and the trail cap used by the animations below.
            /// </summary>
            public readonly PirateMiniGameConfigModel Config;
            /// <summary>
            /// Holds the rewards this state animates: exactly one coins entry is used as the main
            /// reward, and every SmallValue entry is flown afterwards.
            /// </summary>
            public readonly IReadOnlyList<RewardModel> TierCompletionRewards;

            public Parameters(IReadOnlyCollection<RewardModel> rewards, PirateMiniGameConfigModel config,
                IReadOnlyList<RewardModel> tierCompletionRewards) : base(rewards)
            {
                Config = config;
                TierCompletionRewards = tierCompletionRewards;
            }
        }

        private readonly Parameters _parameters;
        private readonly IPirateViewsFactory _pirateViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IPirateAnimator _pirateAnimator;
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;
        private readonly IPirateSoundPlayer _pirateSoundPlayer;

        /// <summary>
        /// Null until OnEnteringAsync creates it; the helper methods rely on it being set.
        /// </summary>
        private IPirateMiniGameTierCompletionStateView _modView;

        public PirateMiniGameTierCompletionState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IPirateViewsFactory pirateViewsFactory,
            IRewardViewFactory rewardViewFactory, IPirateAnimator pirateAnimator,
            IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory,
            IPirateSoundPlayer pirateSoundPlayer)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _pirateViewsFactory = pirateViewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _pirateAnimator = pirateAnimator;
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
            _pirateSoundPlayer = pirateSoundPlayer;
        }

        /// <summary>
        /// A fixed order value of 24, whereas PirateProgressState takes its order from its
        /// parameters.
        /// </summary>
        public override int Order => 24;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Requires at least one coins reward; First throws when there is none, and only the
            // first match is used if several exist.
            var mainReward = _parameters.TierCompletionRewards.First(x => x.Type == RewardType.Coins);
            var creatingResult =
                await _pirateViewsFactory.CreateSummaryMiniGameTierCompletionViewAsync(mainReward.Amount,
                    CancellationToken);
            // On cancellation the state finishes at once and the flow below never runs.
            if (creatingResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = creatingResult.Result;
            StateView.SetView(_modView);

            // Steps are listed in order: the frame and the tier view appear together, then the
            // coins trail, then the small-value rewards and the hide.
            await new Flow(CancellationToken, nameof(PirateMiniGameTierCompletionState))
                .WithTask(() => Task.WhenAll(StateView.ShowAsync(), _modView.ShowAsync()))
                .WithTask(() => PlayTierCompletionAnimationAsync(mainReward))
                .WithTask(ShowHideAnimationAsync)
                .Run();
            DoExit();
        }

        private async Task PlayTierCompletionAnimationAsync(RewardModel mainRewardModel)
        {
            // The origin's size is used to scale each trail view so the trail matches the reward
            // shown in the view.
            var origin = _modView.RewardOrigin;
            var seriesRewardViewsAsync =
                await CreateSeriesRewardViewsAsync(mainRewardModel, origin.BoundingRect.Size());

            // If either view creation is cancelled, this step ends without playing any animation.
            if (seriesRewardViewsAsync.IsCancelled)
            {
                return;
            }

            var explosion = await _pirateViewsFactory.CreateRewardExplosionViewAsync(CancellationToken);
            if (explosion.IsCancelled)
            {
                return;
            }

            // Sound first, then the trail flight in parallel with a delay of FlyRewardDurationMs
            // that starts the explosion; the explosion is not awaited, so the accrued-reward
            // animation starts once the parallel part ends.
            var action = new Sequence(
                new FuncAction(() => _pirateSoundPlayer.PlaySound("sound_mg_reward_win_flying")),
                new Parallel(
                    _pirateAnimator.GetRewardFlyAnimation(_modView.RewardOrigin,seriesRewardViewsAsync.Result,
                        origin.TransformModel.WorldTransform.Position,
                        View.GetComponent(RewardType.Coins).RewardPosition,
                        _parameters.Config.FlyRewardDurationMs,_parameters.Config.FlyRewardShiftMs),
                    new Sequence(
                        new Monosyne.Actions.Interval.EmptyIntervalAction(_parameters.Config.FlyRewardDurationMs),
                        new FuncAction(() => ShowExplosionAsync(explosion.Result).AvoidUnobserved()))),
                _summaryRewardsAnimationsFactory.CreateAccuredRewardAnimation(mainRewardModel, View,
                    RoundSummaryContext));

            await action.StartActionAsync(FramePulse, CancellationToken);
        }

        private async Task ShowExplosionAsync(IPirateRewardExplosionView explosion)
        {
            // The explosion is attached only while it plays and is removed afterwards.
            View.AddChild(explosion);
            var rewardPosition = View.GetComponent(RewardType.Coins).RewardPosition;
            // The coins slot position is in world space, so it is converted into the view
            // content's local space before being assigned.
            explosion.Content.TransformModel.Position = View.Content.CalculateWorldToLocal(rewardPosition);
            await explosion.ShowAsync();
            View.RemoveChild(explosion);
        }

        private async Task<OperationResult<IContentView[]>> CreateSeriesRewardViewsAsync(RewardModel rewardModel,
            Size size)
        {
            // The trail length is the reward amount capped by config; for example, an amount of
            // 250 with a cap of 10 gives 10 views, an amount of 3 gives 3, and an amount of 0
            // gives none.
            var viewsCount = Math.Min((int)rewardModel.Amount, _parameters.Config.MaxRewardsViewsInTrailCount);

            // Repeat reuses the same factory delegate, but each call creates a separate view.
            var result =
                await TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken, Enumerable
                    .Repeat(() => _rewardViewFactory.CreateAsync(rewardModel, CancellationToken), viewsCount)
                    .ToArray(viewsCount));

            if (result.IsCancelled)
            {
                // Returns a new, empty result rather than passing on the cancelled one.
                return new OperationResult<IContentView[]>();
            }

            result.Result.ForEach(view =>
            {
                //monosyne bug fix 
                if (!view.Content.BoundingRect.IsEmpty())
                {
                    // Each view is fitted and centred to the origin's size; views whose content
                    // bounds are empty are left unscaled.
                    view.Scale(size, StretchMode.Centered);
                }
            });

            return result;
        }

        private Task ShowHideAnimationAsync()
        {
            var smallValueReward = _parameters.TierCompletionRewards
                .Where(x => x.Type == RewardType.SmallValue).ToArray();

            // With no small-value rewards, only the hide is needed.
            if (!smallValueReward.Any())
            {
                return _modView.HideAsync();
            }

            var flow = new Flow(CancellationToken, nameof(ShowHideAnimationAsync));
            foreach (var reward in smallValueReward)
            {
                // Each reward gets its own fly step with a one-element array. A foreach variable
                // is new on each pass, so each lambda captures its own reward.
                flow.WithTask(() => _pirateAnimator.FlySummarySmallWinRewardsAsync(new[] {reward},
                    _parameters.Config, _modView.FlyRewardsComponent, View, RoundSummaryContext, FramePulse,
                    CancellationToken));
            }
            // Added last, so the view hides only after every small-value flight.
            flow.WithTask(() => _modView.HideAsync());

            return flow.Run();
        }
    }
}
