/*
 * Plays the craft mini-game's progress animations on the level's popup view. All reward views for
 * completed tiers are created in one factory call, then split up so each step gets its own slice.
 * Each step gets its own action, and all these actions start together in parallel. A delay of the
 * step index times the progress duration makes the steps play one after another. Every action runs
 * on the progress component's FramePulse. The created reward views are removed and disposed in a
 * finally block, whether the animation ends, is cancelled or throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.Common.Resources;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;

namespace BB.Features.Craft.MiniGame.Common
{
    internal class CraftMiniGameAnimator : ICraftMiniGameAnimator
    {
        private readonly ICraftViewFactory _viewFactory;

        public CraftMiniGameAnimator(ICraftViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        public async Task AnimateRoundProgressAsync(ICraftLevelContext levelContext,
            IReadOnlyList<CraftProgressStep> steps, IViewContext viewContext, CancellationToken token)
        {
            var creatingResult = await CreateFlyRewardViewsAsync(levelContext.GameData.ThemeName, steps, viewContext, token);
            // A cancelled creation has already disposed whatever it built, so there is nothing to
            // add or clean up.
            if (creatingResult.IsCancelled)
            {
                return;
            }

            var flyRewardViews = creatingResult.Result;

            try
            {
                var popupView = levelContext.PopupView;
                // Reward views go into the popup before any action starts, so the show actions
                // have something on screen to animate.
                flyRewardViews.ForEach(x => { x?.ForEach(v => { popupView.AddContent(v); }); });

                // The step's index serves as both its delay order and its slot in flyRewardViews,
                // which keeps each step paired with its own reward views.
                await new Parallel(steps.SelectArray((step, i) =>
                        CreateTierProgressAction(levelContext, flyRewardViews[i], i, step)))
                    .StartActionAsync(popupView.ProgressComponent.FramePulse, token);
            }
            finally 
            {
                // Runs also on cancellation or exception, so no reward view outlives the
                // animation.
                flyRewardViews.ForEach(x =>
                {
                    x?.ForEach(v =>
                    {
                        v.RemoveFromParentSafe();
                        v.Dispose();
                    });
                });
            }
        }

        /// <summary>
        /// Animates the market balance counter from the old to the new value on its own, outside
        /// the round progress sequence, and completes when that action ends or the token is
        /// cancelled.
        /// </summary>
        public Task AnimateMarketBalanceChangeAsync(ICraftLevelContext levelContext, int oldMarketSymbolsBalance,
            int newMarketSymbolsBalance, CancellationToken token)
        {
            var popupView = levelContext.PopupView;

            return popupView.MarketView.BalanceComponent
                .GetBalanceChangeAction(oldMarketSymbolsBalance, newMarketSymbolsBalance,
                    levelContext.Config.MarketBalanceUpdateDurationMs)
                .StartActionAsync(popupView.ProgressComponent.FramePulse, token);
        }

        /// <summary>
        /// Gathers the rewards of TierCompleted steps in step order, creates their views in one
        /// batch, and cuts the flat result back into one array per step.
        /// </summary>
        private async Task<IOperationResult<ICraftFlyRewardView[][]>> CreateFlyRewardViewsAsync(string themeName,
            IReadOnlyList<CraftProgressStep> steps, IViewContext viewContext, CancellationToken token)
        {
            var rewardModels = steps.Where(x => x.StepType == CraftProgressStepType.TierCompleted)
                .SelectMany(x => x.CurrentTierState.RewardViews).ToArray();
            var createRewardViewsResult =
                await _viewFactory.CreateFlyRewardViewsAsync(themeName, rewardModels, viewContext, token);
            // The token is checked again because the factory may finish after cancellation was
            // requested; any views it made are disposed and a result without a value is returned.
            if (createRewardViewsResult.IsCancelled || token.IsCancellationRequested)
            {
                createRewardViewsResult.DisposeIfCompleted();
                return new OperationResult<ICraftFlyRewardView[][]>();
            }

            var flyRewardViews = createRewardViewsResult.Result;
            // Example: steps [Progress, TierCompleted with 2 rewards, TierCompleted with 3] give 5
            // views; result[0] is empty, result[1] takes views 0..1, result[2] takes views 2..4,
            // with startIdx going 0, 0, 2, 5. This relies on the factory returning views in the
            // same order and count as rewardModels.
            var result = new ICraftFlyRewardView[steps.Count][];
            var startIdx = 0;
            for (int i = 0; i < steps.Count; i++)
            {
                var length = steps[i].StepType == CraftProgressStepType.TierCompleted
                    ? steps[i].CurrentTierState.RewardViews.Length
                    : 0;
                if (length > 0)
                {
                    result[i] = new ICraftFlyRewardView[length];
                    System.Array.Copy(flyRewardViews, startIdx, result[i], 0, length);
                }
                else
                {
                    result[i] = System.Array.Empty<ICraftFlyRewardView>();
                }

                startIdx += length;
            }

            return new OperationResult<ICraftFlyRewardView[][]>(result);
        }

        /// <summary>
        /// Builds one step's action: a delay, then balance and progress bars moving together, then
        /// for a completed tier every reward flight in parallel with the tier's complete animation.
        /// Example: 500 ms duration and order 2 give a 1000 ms delay, so the step starts after the
        /// two steps before it.
        /// </summary>
        private static AbstractAction CreateTierProgressAction(ICraftLevelContext levelContext,
            ICraftFlyRewardView[] flyRewardViews, int order, CraftProgressStep step)
        {
            var popupView = levelContext.PopupView;
            var durationMs = levelContext.Config.ProgressUpdateDurationMs;
            var animations = new List<AbstractAction>
            {
                new EmptyIntervalAction(durationMs * order),
                new Parallel(
                    popupView.GetUpdateBalanceAction(step.PrevInventoryState.EventSymbolsBalance,
                        step.CurrentInventoryState.EventSymbolsBalance, durationMs),
                    popupView.ProgressComponent.GetIncreaseProgressAction(step.PrevRoundState.Progress,
                        step.CurrentRoundState.Progress, durationMs)
                )
            };
            if (step.StepType == CraftProgressStepType.TierCompleted)
            {
                // Single throws unless exactly one tier view carries this tier number.
                var tier = popupView.ProgressComponent.TierProgressiveViews
                    .Single(x => x.TierNumber == step.CurrentTierState.TierNumber).Tier;
                var flyRewardViewsSequence = new List<AbstractAction>();
                var rewardViews = step.CurrentTierState.RewardViews;
                for (var i = 0; i < rewardViews.Length; i++)
                {
                    // Each reward starts at the tier's fly position with the same index, so the
                    // tier needs at least as many positions as it has rewards.
                    flyRewardViews[i].Position = tier.RewardFlyPositions[i];
                    flyRewardViewsSequence.Add(CreateFlyAction(levelContext, rewardViews[i], flyRewardViews[i], step));
                }

                flyRewardViewsSequence.Add(tier.GetCompleteAction());
                animations.Add(new Parallel(flyRewardViewsSequence));
            }

            return new Sequence(animations);
        }

        /// <summary>
        /// One reward's flight: show, move along a cubic Bezier curve to its target, hide, and for
        /// market currency then update the market balance. Example: start (100, 200), offset 50,
        /// target (300, 0) give control points (50, 250) and (350, 50).
        /// </summary>
        private static AbstractAction CreateFlyAction(ICraftLevelContext levelContext, RewardModel reward,
            ICraftFlyRewardView flyRewardView, CraftProgressStep step)
        {
            var popupView = levelContext.PopupView;
            var flyOffset = levelContext.Config.RewardFlyOffset;
            // Craft market currency flies to the market balance; every other reward flies to the
            // common rewards target.
            var flyTarget = reward.Type == RewardType.CraftMarketCurrency
                ? popupView.MarketView.BalanceComponent.SymbolsFlyTarget
                : popupView.RewardsFlyTarget;
            var animations = new List<AbstractAction>
            {
                flyRewardView.GetShowAction(),
                new BB.MonosyneExt.Actions.CubicBezierMoveAction(flyRewardView.Content,
                    levelContext.Config.RewardFlyDurationMs, flyRewardView.Position,
                    new Monosyne.Vector2D(flyRewardView.Position.X - flyOffset,
                        flyRewardView.Position.Y + flyOffset),
                    new Monosyne.Vector2D(flyTarget.X + flyOffset, flyTarget.Y + flyOffset),
                    flyTarget),
                flyRewardView.GetHideAction()
            };

            // The balance change comes after the hide, so the counter moves once the symbol has
            // arrived; it uses the whole step's before and after market balances.
            if (reward.Type == RewardType.CraftMarketCurrency)
            {
                animations.Add(popupView.MarketView.BalanceComponent.GetBalanceChangeAction(
                    step.PrevInventoryState.MarketSymbolsBalance, step.CurrentInventoryState.MarketSymbolsBalance,
                    levelContext.Config.MarketBalanceUpdateDurationMs));
            }

            return new Sequence(animations);
        }
    }
}
