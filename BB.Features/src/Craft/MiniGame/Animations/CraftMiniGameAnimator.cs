/*
 * Plays the craft mini-game's round-progress animation. The view factory first builds a set of fly
 * views for each progress step, and the method returns quietly if that build was cancelled. The
 * views are attached to the popup for the length of the animation, then removed and disposed. One
 * action tree then runs: the pot start and spending start together, then every step's action in
 * parallel. Each step is delayed by its index so the steps play one after another. A step animates
 * the balance and progress bar, and on tier completion flies rewards to their targets.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.MiniGame.Common;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.SaveUpGame.Animations;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Utils;

namespace BB.Features.Craft.MiniGame.Animations
{
    internal class CraftMiniGameAnimator : ICraftMiniGameAnimator
    {
        private readonly ICraftMiniGameAnimationViewFactory _viewFactory;

        /// <summary>
        /// Reward types listed here fly through the prepared per-reward views; CraftMarketCurrency
        /// has its own flight path, and any other type gets no fly animation.
        /// </summary>
        private readonly RewardType[] _supportedFlyRewardViewsTypes = new RewardType[]
        {
            RewardType.Credits, // BB-68004 - support only credits
        };

        public CraftMiniGameAnimator(ICraftMiniGameAnimationViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        public async Task AnimateRoundProgressAsync(ICraftLevelContext levelContext,
            IReadOnlyList<CraftProgressStepModel> steps, IViewContext viewContext, CancellationToken token)
        {
            var popupView = levelContext.PopupView;

            // The result is indexed by step, so the loop below needs at least steps.Count view
            // models.
            var creationResult =
                await _viewFactory.CreateRoundProgressAnimationViewsAsync(
                    levelContext.GameData.ThemeName, steps, popupView.Config.FlyMarketRewardsCount, token);
            if (creationResult.IsCancelled)
            {
                return;
            }

            var animationViewModels = creationResult.Result;

            using (WrapAnimationViewsUsing(popupView, animationViewModels))
            {
                var tierActions = new List<AbstractAction>();
                for (var i = 0; i < steps.Count; i++)
                {
                    // Only the final step gets isLastAvailableStep, so the pot and spending end
                    // animations play once, after the last step's balance update.
                    tierActions.Add(CreateTierProgressAction(levelContext, animationViewModels[i], i, steps[i],
                        isLastAvailableStep: i == steps.Count - 1));
                }

                var sequence = new Sequence(
                    new Parallel(
                        new FuncAction(() => popupView.RoundProgressView.GetPotStartAnimationActionAsync()),
                        new FuncAction(() => popupView.AnimateStartSpendingAsync())),
                    new Parallel(tierActions)
                );

                // Awaiting inside the using block means the fly views are removed only after the
                // sequence finishes, or after it throws because of cancellation.
                await sequence.StartActionAsync(popupView.RoundProgressView.FramePulse, token);
            }
        }

        private AbstractAction CreateTierProgressAction(ICraftLevelContext levelContext,
            CraftRoundProgressAnimationViewModel animationViewModel, int order, CraftProgressStepModel stepModel,
            bool isLastAvailableStep = false)
        {
            var popupView = levelContext.PopupView;

            // Every step is offset by this duration times its order. With 500 ms, step 0 starts at
            // once, step 1 waits 500 ms and step 2 waits 1000 ms, so the parallel step actions
            // play in turn.
            var roundUpdateBalanceDurationMs = popupView.Config.ProgressUpdateDurationMs;

            var actions = new List<AbstractAction>
            {
                new EmptyIntervalAction(roundUpdateBalanceDurationMs * order),
            };

            // The progress bar is shown only when this step ends with progress above zero.
            if (stepModel.CurrentRoundState.Progress > 0)
            {
                actions.Add(new FuncAction(() => popupView.RoundProgressView.GetProgressBarShowActionAsync()));
            }

            // The balance counter and the progress bar move from the previous state to the current
            // one over the same duration, so they finish together.
            actions.Add(new Parallel(
                popupView.GetUpdateBalanceAction(stepModel.PrevInventoryState.EventSymbolsBalance,
                    stepModel.CurrentInventoryState.EventSymbolsBalance,
                    roundUpdateBalanceDurationMs),
                popupView.RoundProgressView.GetIncreaseProgressAction(
                    stepModel.PrevRoundState.Progress,
                    stepModel.CurrentRoundState.Progress,
                    stepModel.PrevRoundState.SymbolsSpent,
                    stepModel.CurrentRoundState.SymbolsSpent,
                    roundUpdateBalanceDurationMs))
            );

            if (isLastAvailableStep)
            {
                actions.Add(new Parallel(
                    new FuncAction(() => popupView.RoundProgressView.GetPotEndAnimationActionAsync()),
                    new FuncAction(() => popupView.AnimateEndSpendingAsync())
                ));
            }

            if (stepModel.StepType == CraftProgressStepType.TierCompleted)
            {
                // Single throws unless exactly one tier view has this tier number.
                var tierProgressiveView = levelContext.PopupView.RoundProgressView.TierProgressiveViews
                    .Single(x => x.TierNumber == stepModel.CurrentTierState.TierNumber).Tier;
                var tierCompleteActions = CreateFlyTierRewardsAction(levelContext, tierProgressiveView, stepModel,
                    animationViewModel);

                // For the last tier, the bar is hidden and the tier and round completions finish
                // before rewards fly. For other tiers, the rewards fly alongside the tier's
                // completion.
                if (stepModel.CurrentTierState.IsLast)
                {
                    actions.Add(new FuncAction(() => popupView.RoundProgressView.GetProgressBarHideActionAsync()));

                    actions.Add(new Sequence(
                        new Parallel
                        (
                            // BB-72468: need to hide the spend lightning animation when the pot animation is near to end
                            tierProgressiveView.GetCompleteAction(withHideLightning: true),
                            new FuncAction(() => popupView.AnimateCompleteRoundAsync())
                        ),
                        new Parallel(tierCompleteActions)
                    ));
                }
                else
                {
                    tierCompleteActions.Add(tierProgressiveView.GetCompleteAction());
                    actions.Add(new Parallel(tierCompleteActions));
                }
            }

            return new Sequence(actions);
        }

        private List<AbstractAction> CreateFlyTierRewardsAction(ICraftLevelContext levelContext,
            ICraftTierView tierView, CraftProgressStepModel stepModel,
            CraftRoundProgressAnimationViewModel animationViewModel)
        {
            var tierCompleteActions = new List<AbstractAction>();
            // Reward types and fly positions share an index, so RewardFlyPositions needs at least
            // as many entries as VisibleRewardViews.
            var rewardTypes = stepModel.CurrentTierState.VisibleRewardViews;
            var rewardFlyPositions = tierView.RewardFlyPositions;
            // Counts the fly views used so far, apart from the reward index. For example, with
            // rewards [Credits, CraftMarketCurrency, Credits] and two fly views, view 0 flies from
            // position 0, the market flight starts at position 1, and view 1 flies from position
            // 2. A third credits reward would get no fly action.
            var rewardIndex = 0;

            // Only the first market-currency reward builds a flight, because that single flight
            // uses every market view at once.
            var canBuildFlyMarketRewards = true;
            for (int index = 0; index < rewardTypes.Length; index++)
            {
                if (rewardTypes[index].Type.In(_supportedFlyRewardViewsTypes) &&
                    animationViewModel.FlyRewardViews != null &&
                    rewardIndex < animationViewModel.FlyRewardViews.Length)
                {
                    var flyReward = animationViewModel.FlyRewardViews[rewardIndex];
                    flyReward.Position = rewardFlyPositions[index];
                    tierCompleteActions.Add(flyReward.GetFlyAction());

                    rewardIndex++;
                }
                else if (rewardTypes[index].Type == RewardType.CraftMarketCurrency &&
                         animationViewModel.MarketCurrencyViews != null && canBuildFlyMarketRewards)
                {
                    tierCompleteActions.Add(CreateFlyMarketCurrencyAction(levelContext, stepModel,
                        animationViewModel.MarketCurrencyViews, rewardFlyPositions[index]));

                    canBuildFlyMarketRewards = false;
                }
            }

            return tierCompleteActions;
        }

        private static AbstractAction CreateFlyMarketCurrencyAction(ICraftLevelContext levelContext,
            CraftProgressStepModel stepModel, ICraftFlyMarketCurrencyView[] flyViews, Vector2D flyFromPosition)
        {
            var config = levelContext.PopupView.Config;

            // The first fly view's content node is the coordinate space for all path points, so
            // flyViews must not be empty.
            var charsContainerNode = ((IContentView) flyViews.First()).Content;
            var flyToPosition = levelContext.MarketPresenter.View.BalanceComponent.SymbolsFlyTarget;
            // The path runs through four points: the reward position, a point shifted left by the
            // offset, a point shifted along Y from the target by the same offset, and the target.
            // The market balance counter updates only after the flight.
            var actions = new[]
            {
                SaveUpAnimationsUtils.GetMultipleFlyingItemsAction(flyViews,
                    new SaveUpMultipleFlyParameters(
                        config.FlyMarketRewardOffsetMs,
                        charsContainerNode.CalculateWorldToLocal(flyFromPosition),
                        charsContainerNode.CalculateWorldToLocal(
                            new Vector2D(flyFromPosition.X - config.FlyMarketRewardPositionOffset,
                                flyFromPosition.Y)),
                        charsContainerNode.CalculateWorldToLocal(new Vector2D(flyToPosition.X,
                            flyToPosition.Y + config.FlyMarketRewardPositionOffset)),
                        charsContainerNode.CalculateWorldToLocal(flyToPosition)
                    )
                ),
                levelContext.MarketPresenter.GetUpdateMarketBalanceAction(stepModel.CurrentInventoryState.MarketSymbolsBalance,
                    config.MarketBalanceUpdateDurationMs)
            };

            return new Sequence(actions);
        }

        /// <summary>
        /// Attaches the pre-built fly views to the popup before the animation starts; disposing
        /// the result removes and disposes them, so the using block owns their lifetime even on
        /// cancellation.
        /// </summary>
        private static IDisposable WrapAnimationViewsUsing(ICraftMiniGamePopupView popupView,
            CraftRoundProgressAnimationViewModel[] animationViewModels)
        {
            // Null arrays are skipped, so the Empty view model adds nothing.
            animationViewModels.ForEach(m =>
            {
                m.FlyRewardViews?.ForEach(v => popupView.AddChild(v));
                m.MarketCurrencyViews?.ForEach(v => popupView.AddChild(v));
            });

            return new DisposableSource(() =>
            {
                animationViewModels.ForEach(m =>
                {
                    // WithDispose also disposes the views after removing them, so each view is
                    // used for a single animation run.
                    m.FlyRewardViews?.ForEach(v => v.RemoveFromParent(ComponentRemoveMode.WithDispose));
                    m.MarketCurrencyViews?.ForEach(v => v.RemoveFromParent(ComponentRemoveMode.WithDispose));
                });
            });
        }
    }
}
