/*
 * Runs the Lightning mini-game win screen inside the round summary. On entry it loads the win
 * view, puts it into the frame, then builds one animation per summary reward and plays the frame
 * show alongside the reward show. Credits use a dedicated credit slot and fly to a credit target.
 * Power-ups take numbered slots and fly to their own target, while other rewards take numbered
 * slots inside a container that is later hidden. Reward actions are built in SetActionsAsync and
 * used in ShowSummaryRewardsAsync, so those two must run in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary
{
    internal class LightningWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// SummaryRewards holds one model per reward type, and RewardsAmount holds the summed
        /// amount for each of those types.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly List<RewardModel> SummaryRewards;
            public readonly LightningConfig Config;
            public readonly Dictionary<RewardType, long> RewardsAmount;

            public Parameters(IReadOnlyCollection<RewardModel> rewards,
                List<RewardModel> summaryRewards,
                LightningConfig config,
                Dictionary<RewardType, long> rewardsAmount) : base(rewards)
            {
                SummaryRewards = summaryRewards;
                Config = config;
                RewardsAmount = rewardsAmount;
            }
        }

        private readonly ILightningViewsFactory _lightningViewsFactory;
        private readonly ILightningAnimationsFactory _lightningAnimationsFactory;
        private readonly ILightningRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// SetActionsAsync fills this with one sequence per reward it places, and
        /// ShowSummaryRewardsAsync starts all of them together.
        /// </summary>
        private readonly List<AbstractAction> _rewardActions = new List<AbstractAction>();
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly Parameters _parameters;
        private ILightningWinStateView _modView;

        public LightningWinState(
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            ILightningViewsFactory lightningViewsFactory,
            Parameters parameters,
            ILightningRewardViewFactory rewardViewFactory,
            ILightningAnimationsFactory lightningAnimationsFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _lightningViewsFactory = lightningViewsFactory;
            _parameters = parameters;
            _rewardViewFactory = rewardViewFactory;
            _lightningAnimationsFactory = lightningAnimationsFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public override int Order => 26;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A cancelled view load ends the state through DoFinish without showing anything. The
            // normal path ends with DoExit instead.
            var viewOperation = await _lightningViewsFactory.CreateWinStateViewAsync(CancellationToken);
            if (viewOperation.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = viewOperation.Result;
            StateView.SetView(_modView);

            // SetActionsAsync comes first because ShowSummaryRewardsAsync plays the actions it
            // fills. The frame show and the reward show then run together.
            await new Flow(CancellationToken, nameof(LightningWinState))
                .WithTask(SetActionsAsync)
                .WithTask(
                    () => Task.WhenAll(StateView.ShowAsync(), ShowSummaryRewardsAsync()))
                .Run();

            DoExit();
        }

        private async Task SetActionsAsync()
        {
            // rewardInsertIndex picks the numbered slot and description line for the next
            // non-credit reward. rewardActionDelayMs grows after each reward to stagger the
            // animations.
            var rewardInsertIndex = 0;
            var rewardActionDelayMs = 0;
            foreach (var rewardModel in _parameters.SummaryRewards)
            {
                var rewardsViewOperation = await _rewardViewFactory.CreateSummaryRewardsViewAsync(rewardModel, CancellationToken);
                if (rewardsViewOperation.IsCancelled)
                {
                    // Cancellation stops the loop, and only the actions built so far stay in the
                    // list.
                    return;
                }

                // When Parameters come from LightningStatesFactory, this key exists because both
                // collections are built from the same reward list.
                var rewardAmount = _parameters.RewardsAmount[rewardModel.Type];
                switch (rewardModel.Type)
                {
                    case RewardType.Credits:
                    {
                        var explosionStateViewOperation = await _lightningViewsFactory.CreateRewardExplosionStateViewAsync(CancellationToken);
                        if (explosionStateViewOperation.IsCancelled)
                        {
                            return;
                        }

                        // The single Credits model takes the total for its type, so the accrued
                        // animation shows the combined amount.
                        rewardModel.Amount = rewardAmount;
                        var rewardPlaceHolder = _modView.CreditPlaceholder;
                        // Credits use their own placeholder rather than a numbered slot. Their fly
                        // action gets no delay argument, so it starts without the stagger.
                        rewardPlaceHolder.AddWithScaling(rewardsViewOperation.Result);
                        
                        _rewardActions.Add(new Sequence(
                            _lightningAnimationsFactory.GetSummaryRewardsFlyAction(
                                _modView.CreditFlyPlaceholder,
                                rewardsViewOperation.Result,
                                explosionStateViewOperation.Result,
                                View,
                                RoundSummaryContext,
                                rewardModel,
                                _parameters.Config.FlyRewardsDurationMs),
                            new FuncAction(() => rewardPlaceHolder.RemoveChild(rewardsViewOperation.Result))));
                        // This undoes the increment at the end of the loop, so credits take no
                        // slot. If Credits comes first, the next reward still uses slot 0, but the
                        // delay still grows.
                        rewardInsertIndex--;
                        break;
                    }
                    case RewardType.Powerups:
                    {
                        var explosionStateViewOperation = await _lightningViewsFactory.CreateRewardExplosionStateViewAsync(CancellationToken);
                        if (explosionStateViewOperation.IsCancelled)
                        {
                            return;
                        }

                        // Power-ups carry the summed amount, both in the flying animation and in
                        // the simple description.
                        rewardModel.Amount = rewardAmount;

                        // After the staggered delay the power-up flies to PowerupFlyPlaceholder,
                        // and its view is taken out of the slot once the sequence ends.
                        var rewardPlaceHolder = _modView.GetRewardPlaceholder(rewardInsertIndex);
                        rewardPlaceHolder.AddWithScaling(rewardsViewOperation.Result);
                        
                        _rewardActions.Add(new Sequence(
                            _lightningAnimationsFactory.GetSummaryRewardsFlyAction(
                                _modView.PowerupFlyPlaceholder,
                                rewardsViewOperation.Result,
                                explosionStateViewOperation.Result,
                                View,
                                RoundSummaryContext,
                                rewardModel,
                                _parameters.Config.FlyRewardsDurationMs,
                                rewardActionDelayMs),
                            new FuncAction(() => rewardPlaceHolder.RemoveChild(rewardsViewOperation.Result))));
                        
                        var rewardDescription = _rewardDescriptionTextCreator.CreateSimple(rewardModel);
                        _modView.SetRewardsDescription(rewardInsertIndex, rewardDescription);
                        break;
                    }
                    default:
                    {
                        // Other reward types sit in a container view that is scaled to fit the
                        // slot and later hidden with its own animation instead of flying.
                        var containerStateOperation = await _lightningViewsFactory.CreateRewardContainerStateViewAsync(CancellationToken);
                        if (containerStateOperation.IsCancelled)
                        {
                            return;
                        }

                        var rewardContainer = containerStateOperation.Result.RewardContainer;
                        var rewardPlaceHolder = _modView.GetRewardPlaceholder(rewardInsertIndex);
                        rewardContainer.AddChild(rewardsViewOperation.Result);
                        rewardsViewOperation.Result.Scale(rewardPlaceHolder, StretchMode.Fit);
                        rewardPlaceHolder.AddChild(containerStateOperation.Result);

                        _rewardActions.Add(new Sequence(
                            _lightningAnimationsFactory.GetSummaryRewardHideAction(
                                containerStateOperation.Result, rewardActionDelayMs),
                            new FuncAction(() =>
                                containerStateOperation.Result.RemoveFromParent())));

                        // A Pearl reward switches its slot to the centre state instead of getting
                        // a description line.
                        if (rewardModel.Type == RewardType.Pearl)
                        {
                            _modView.MoveRewardToCenter(rewardInsertIndex);
                        }
                        else
                        {
                            var rewardOptions = new Options()
                            {
                                Id = rewardModel.ItemId,
                                Amount = rewardAmount,
                                ExpirationTime = rewardAmount
                            };
                            var rewardDescription = _rewardDescriptionTextCreator.Create(rewardModel.Type, rewardOptions);
                            _modView.SetRewardsDescription(rewardInsertIndex, rewardDescription);
                        }
                        
                        break;
                    }
                }

                // This runs for every reward, credits included. With SumIncrementIntervalMs of 200
                // the first reward waits 0 ms, the second 200 ms and the third 400 ms.
                rewardActionDelayMs += _parameters.Config.SumIncrementIntervalMs;
                rewardInsertIndex++;
            }
        }

        private async Task ShowSummaryRewardsAsync()
        {
            // Holds the popup task started in the first step, so the last step can await it after
            // the reward actions finish.
            var showWinPopupTask = Task.CompletedTask;

            // The steps are: start the win popup without waiting, wait for the view's
            // RewardAnimationStarted event, run every reward action in parallel on the frame
            // pulse, then await the popup.
            await new Flow(CancellationToken, "ShowMiniGameRewardsAsync")
                .WithVoid(() => showWinPopupTask = ShowAsync())
                .WithTask(() => TaskUtils.FromEventSafe(a => _modView.RewardAnimationStarted += a, a => _modView.RewardAnimationStarted -= a, CancellationToken))
                .WithTask(() => new Monosyne.Actions.Parallel(_rewardActions).StartActionAsync(FramePulse, CancellationToken))
                .WithTask(() => showWinPopupTask)
                .Run();
        }

        private Task ShowAsync()
        {
            // Credits are not counted because they have their own slot. The count selects the
            // popup state name in LightningWinStateView.ShowAsync.
            var rewardCount = _parameters.SummaryRewards.Count(r => r.Type != RewardType.Credits);

            // The credits total is shown and the with-credits state chosen only when credits were
            // won. For example, Credits plus two other types give "with_credits_x2".
            if (_parameters.RewardsAmount.TryGetValue(RewardType.Credits, out var winAmount))
            {
                _modView.SetTotalWin(winAmount);
                return _modView.ShowAsync(true, rewardCount);
            }

            return _modView.ShowAsync(false, rewardCount);
        }
    }
}
