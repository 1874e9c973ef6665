/*
 * Builds the women soccer feature's views. Each method loads its asset through CreateAsync at a
 * path from the resolver; tier assets use paths keyed by tier number, and mode assets use paths
 * keyed by mode index. A cancelled load's result is returned as it is. Otherwise the view is
 * configured from the mode, the boost flag, or the tier and progress models. Methods that await
 * reward setup after the load finish with DisposeIfCancelled, which disposes the view if the token
 * was cancelled in the meantime. Every points-based progress value passes through Share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    /// <summary>
    /// Loads the women soccer feature's views from the paths its resolver gives and fills them from
    /// the models: the mini game's tier with its goalkeeper, milestones and grand rewards, the
    /// pre-round widgets with each tier's progress and the maximized tier's milestones laid along
    /// its track, and the round feature bar, popups and summary views in the current mode.
    /// </summary>
    internal class WomenSoccerViewsFactory : IWomenSoccerViewsFactory
    {
        /// <summary>
        /// Every asset load goes through this command, via CreateAsync.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IWomenSoccerPathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// Fills rewards components. It is awaited after a view has loaded, which is why those
        /// methods recheck the token.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public WomenSoccerViewsFactory(ICreateResourceCommand createResourceCommand,
            IUiFactory uiFactory,
            IWomenSoccerPathResolver pathResolver,
            IRewardViewFactory rewardViewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public Task<OperationResult<IWomenSoccerMiniGameSceneView>> CreateMiniGameSceneViewAsync(CancellationToken token) =>
            CreateAsync<IWomenSoccerMiniGameSceneView>(_pathResolver.ResolveMiniGameSceneViewPath(), token);

        /// <summary>
        /// Builds a tier's mini game view, with its goalkeeper, milestones, progress and grand
        /// rewards, for the given mode.
        /// </summary>
        public async Task<OperationResult<IWomenSoccerMiniGameTierView>> CreateMiniGameTierViewAsync(WomenSoccerTierModel tierModel, int mode,
            CancellationToken token)
        {
            var tier = tierModel.Number;
            // The tier view and its goalkeeper load together as one batch for the same tier
            // number. A cancelled batch returns an empty result before anything is configured.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IWomenSoccerMiniGameTierView>(_pathResolver.ResolveMiniGameTierViewPath(tier), token),
                () => CreateAsync<IWomenSoccerGoalkeeperView>(_pathResolver.ResolveGoalkeeperViewPath(tier), token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IWomenSoccerMiniGameTierView>();
            }

            // The tuple holds the two results in the order of the two functions above.
            var (view, goalkeeperView) = result.Result;
            view.SetGoalkeeperView(goalkeeperView);
            view.SetMode(mode);

            // The tier's milestones on its progress bar, and the bar at the tier's points.
            foreach (var milestone in tierModel.Milestones)
            {
                // One milestone view per milestone, all from the tier's milestone path, added to
                // the progress bar by milestone number.
                var milestoneView = _uiFactory.Create<IWomenSoccerMiniGameMilestoneView>(_pathResolver.ResolveMiniGameMilestoneViewPath(tier));
                view.ProgressBarComponent.AddMilestone(milestone.Number, milestoneView);
            }

            // For example, 150 of 200 points gives 0.75, and points beyond the goal still give 1.
            view.ProgressBarComponent.SetProgress(Share(tierModel.CurrentPoints, tierModel.GoalPoints));
            await _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, tierModel.GrandRewards, token);
            // The reward setup above can outlast a cancellation, so the view is dropped if the
            // token fired.
            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IWomenSoccerRoundFeatureBarView>> CreateRoundProgressBarViewAsync(int modeIndex, bool isBoostActive,
            CancellationToken token)
        {
            var result = await CreateAsync<IWomenSoccerRoundFeatureBarView>(_pathResolver.ResolveRoundFeatureBarViewPath(), token);
            // Mode and boost state are set only on a completed load; a cancelled result passes
            // through.
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
                result.Result.SetBoostState(isBoostActive);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, bool isBoostActive,
            CancellationToken token)
        {
            // modeIndex picks the asset, and the boost flag is applied once it has loaded.
            var result = await CreateAsync<IWomenSoccerModFlyAnimView>(_pathResolver.ResolveBingoAnimationFlyItemViewPath(modeIndex), token);
            if (result.IsCompleted)
            {
                result.Result.SetBoostState(isBoostActive);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, bool isBoostActive,
            CancellationToken token)
        {
            // As with the fly item: the path comes from modeIndex and the boost state is set after
            // the load.
            var result = await CreateAsync<IWomenSoccerBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(modeIndex), token);
            if (result.IsCompleted)
            {
                result.Result.SetBoostState(isBoostActive);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(
            WomenSoccerProgressModel progressModel, CancellationToken token)
        {
            var result = await CreateAsync<IWomenSoccerPreRoundProgressWidgetView>(_pathResolver.ResolvePreRoundProgressWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            // One tier component a tier, in order: its points towards its goal, its state and its
            // grand rewards.
            var count = Math.Min(view.TierComponents.Count, progressModel.Tiers.Count);
            for (var i = 0; i < count; i++)
            {
                var tier = progressModel.Tiers[i];
                var tierView = view.TierComponents[i];
                // Unlike the tier views elsewhere, which receive one Share fraction, this
                // SetProgress gets 0, the tier's current points and its goal points as raw values.
                tierView.SetProgress(0, tier.CurrentPoints, tier.GoalPoints);
                tierView.SetState(tier.State);
                // Reward setup is awaited per tier, one tier after another, with no token check
                // between them.
                await _setupRewardsComponentCommand.ExecuteAsync(tierView.RewardsComponent, tier.GrandRewards, token);
            }

            return DisposeIfCancelled(view, token);
        }

        public Task<OperationResult<IWomenSoccerPreRoundSideWidgetView>> CreatePreRoundSideWidgetViewAsync(CancellationToken token) =>
            CreateAsync<IWomenSoccerPreRoundSideWidgetView>(_pathResolver.ResolvePreRoundSideWidgetViewPath(), token);

        /// <summary>
        /// Created synchronously through the UI factory from the tier's path; no cancellation
        /// applies.
        /// </summary>
        public IWomenSoccerGoalGatesTargetSeparatorView CreateGoalGatesTargetSeparatorView(int tierNumber) =>
            _uiFactory.Create<IWomenSoccerGoalGatesTargetSeparatorView>(_pathResolver.ResolveGoalGatesTargetSeparatorViewPath(tierNumber));

        public IWomenSoccerGoalGatesTargetValueView CreateGoalGatesTargetValueView(int tierNumber) =>
            _uiFactory.Create<IWomenSoccerGoalGatesTargetValueView>(_pathResolver.ResolveGoalGatesTargetValueViewPath(tierNumber));

        public async Task<OperationResult<IWomenSoccerGoalGatesFlyTargetValueView>> CreateGoalGatesFlyTargetValueViewAsync(int tierNumber, int value,
            CancellationToken token)
        {
            // The tier number picks the asset, and the value is set after a completed load.
            var result = await CreateAsync<IWomenSoccerGoalGatesFlyTargetValueView>(_pathResolver.ResolveGoalGatesFlyTargetValueViewPath(tierNumber), token);
            if (result.IsCompleted)
            {
                result.Result.SetValue(value);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerMiniGameDisconnectionPopupView>> CreateMiniGameDisconnectionPopupViewAsync(int kicksLeft,
            CancellationToken token)
        {
            // The kicks-left count is set only after a completed load.
            var result = await CreateAsync<IWomenSoccerMiniGameDisconnectionPopupView>(_pathResolver.ResolveMiniGameDisconnectionPopupViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetKickLeft(kicksLeft);
            }

            return result;
        }

        public Task<OperationResult<IRewardsSummaryPopup>> CreateMiniGameSummaryPopupViewAsync(CancellationToken token) =>
            CreateAsync<IRewardsSummaryPopup>(_pathResolver.ResolveMiniGameSummaryPopupViewPath(), token);

        public async Task<OperationResult<IWomenSoccerWinPopupView>> CreateWinPopupViewsAsync(int tierNumber, IReadOnlyList<RewardModel> rewardModels,
            int mode, CancellationToken token)
        {
            // The win popup asset depends on the tier; mode is set before its rewards are filled.
            var result = await CreateAsync<IWomenSoccerWinPopupView>(_pathResolver.ResolveWinPopupViewPath(tierNumber), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            view.SetMode(mode);
            await _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, rewardModels, token);
            return DisposeIfCancelled(view, token);
        }

        public Task<OperationResult<IWomenSoccerTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token) =>
            CreateAsync<IWomenSoccerTutorialPopupView>(_pathResolver.ResolveTutorialPopupViewPath(), token);

        public async Task<OperationResult<IWomenSoccerSummaryProgressView>> CreateSummaryProgressViewAsync(int modeIndex, CancellationToken token)
        {
            // The summary progress, milestone rewards and grand milestone views all take the mode
            // only after a completed load.
            var result = await CreateAsync<IWomenSoccerSummaryProgressView>(_pathResolver.ResolveSummaryProgressViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerSummaryMilestonesRewardsView>> CreateSummaryMilestonesRewardsViewAsync(int modeIndex,
            CancellationToken token)
        {
            var result = await CreateAsync<IWomenSoccerSummaryMilestonesRewardsView>(_pathResolver.ResolveSummaryMilestonesRewardsViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerSummaryGrandMilestoneRewardsView>> CreateSummaryGrandMilestoneRewardsViewAsync(int modeIndex,
            int tierNumber, CancellationToken token)
        {
            var result = await CreateAsync<IWomenSoccerSummaryGrandMilestoneRewardsView>(_pathResolver.ResolveSummaryGrandMilestoneRewardsViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
                // Besides the mode, the grand milestone view also takes the tier number; its path
                // does not depend on the tier.
                result.Result.SetTierNumber(tierNumber);
            }

            return result;
        }

        public async Task<OperationResult<IWomenSoccerPreRoundModeSelectionFlyItemView>> CreatePreRoundModeSelectionFlyItemViewAsync(int modeIndex,
            CancellationToken token)
        {
            // The mode selection item loads from a single path, and its mode is set afterwards.
            var result = await CreateAsync<IWomenSoccerPreRoundModeSelectionFlyItemView>(_pathResolver.ResolvePreRoundModeSelectionItemViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(modeIndex);
            }

            return result;
        }

        public Task<OperationResult<IWomenSoccerModeSelectionView>> CreateModeSelectionViewAsync(CancellationToken token) =>
            CreateAsync<IWomenSoccerModeSelectionView>(_pathResolver.ResolveModeSelectionViewPath(), token);

        public async Task<OperationResult<IWomenSoccerPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(WomenSoccerTierModel tierModel,
            WomenSoccerConfig config, CancellationToken token)
        {
            var tier = tierModel.Number;
            // The maximized widget loads from the tier's path; its milestones also come from
            // tier-keyed paths below.
            var result = await CreateAsync<IWomenSoccerPreRoundMaximizedWidgetView>(_pathResolver.ResolvePreRoundMaximizedWidgetViewPath(tier), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            // Scroll damping and resistance come from the config.
            view.SetupScrollBehaviour(config.PreRoundMaximizedWidgetScrollDamping, config.PreRoundMaximizedWidgetScrollResistance);
            // The same share goes to the widget and to its progress bar.
            view.SetProgress(Share(tierModel.CurrentPoints, tierModel.GoalPoints));
            view.ProgressBarComponent.SetProgress(Share(tierModel.CurrentPoints, tierModel.GoalPoints));

            // Each milestone sits along the track at its goal's share of the tier's goal, its first
            // reward on it; the progress bar gets its marker at the same share.
            var milestoneViews = new List<IWomenSoccerPreRoundMaximizedWidgetMilestoneView>();
            var progressMilestoneViews = new List<IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView>();
            foreach (var milestone in tierModel.Milestones)
            {
                // For example, a milestone goal of 50 on a tier goal of 200 gives 0.25. On a
                // placeholder 800 long, the milestone sits at x 200 and at half the placeholder
                // height.
                var share = Share(milestone.GoalPoints, tierModel.GoalPoints);
                var milestoneView = _uiFactory.Create<IWomenSoccerPreRoundMaximizedWidgetMilestoneView>(_pathResolver.ResolvePreRoundMaximizedWidgetMilestoneViewPath(tier));
                milestoneView.SetPosition(new Vector2D(view.MilestonesPlaceholderLength * share, view.MilestonesPlaceholderHeight / 2));
                // The progress marker uses the bar's own placeholder size, so it lands at the same
                // share on a track of a different length.
                var progressMilestoneView = _uiFactory.Create<IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView>(
                    _pathResolver.ResolvePreRoundMaximizedWidgetProgressMilestoneViewPath(tier));
                progressMilestoneView.SetPosition(new Vector2D(view.ProgressBarComponent.MilestonesPlaceholderLength * share,
                    view.ProgressBarComponent.MilestonesPlaceholderHeight / 2));
                if (milestone.Completed)
                {
                    milestoneView.SetCompleted();
                    progressMilestoneView.SetCompleted();
                }

                // Only the first reward is shown on a milestone. A milestone without rewards gets
                // no reward view, and a reward view whose load was not completed is skipped
                // instead of ending the method.
                var reward = milestone.Rewards.FirstOrDefault();
                if (reward != null)
                {
                    // Reward views load one milestone at a time, inside the loop.
                    var rewardView = await _rewardViewFactory.CreateAsync(reward, token);
                    if (rewardView.IsCompleted)
                    {
                        milestoneView.SetRewardView(rewardView.Result);
                    }
                }

                milestoneViews.Add(milestoneView);
                progressMilestoneViews.Add(progressMilestoneView);
            }

            // All milestone views are added in one call each, once the loop has built them.
            view.AddMilestoneViews(milestoneViews.ToArray());
            view.ProgressBarComponent.AddMilestoneViews(progressMilestoneViews.ToArray());
            // For example, with TierMaxRewardsAmount 3 and five grand rewards, only the first
            // three are set up.
            await _setupRewardsComponentCommand.ExecuteAsync(view.GrandRewardsComponent,
                tierModel.GrandRewards.Take(config.TierMaxRewardsAmount).ToList(), token);
            return DisposeIfCancelled(view, token);
        }

        public Task<OperationResult<IWomenSoccerPreRoundBffWidgetContainerView>> CreatePreRoundBffWidgetContainerViewAsync(CancellationToken token) =>
            CreateAsync<IWomenSoccerPreRoundBffWidgetContainerView>(_pathResolver.ResolvePreRoundBffWidgetContainerViewPath(), token);

        public async Task<OperationResult<IWomenSoccerBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(int maxModeIndex,
            CancellationToken token)
        {
            // Loaded from the Bff widget path; maxModeIndex sets its modes layout.
            var result = await CreateAsync<IWomenSoccerBffOverCardSelectionView>(_pathResolver.ResolvePreRoundBffWidgetViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetModesLayout(maxModeIndex);
            }

            return result;
        }

        /// <summary>
        /// A zero goal gives 0 instead of dividing by zero. Only the top is capped: 300 of 200
        /// gives 1.
        /// </summary>
        private static float Share(int points, int goalPoints) => goalPoints == 0 ? 0 : Math.Min(1f, (float)points / goalPoints);

        private Task<OperationResult<TView>> CreateAsync<TView>(string path, CancellationToken token) where TView : IContentView =>
            _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token);

        /// <summary>
        /// Takes the configured view rather than a result, and wraps it in a new result when the
        /// token is still live.
        /// </summary>
        private static OperationResult<TView> DisposeIfCancelled<TView>(TView view, CancellationToken token) where TView : IContentView
        {
            if (token.IsCancellationRequested)
            {
                // The view has already been configured, so it is disposed here and the caller gets
                // an empty result.
                view.Dispose();
                return new OperationResult<TView>();
            }

            return new OperationResult<TView>(view);
        }
    }
}
