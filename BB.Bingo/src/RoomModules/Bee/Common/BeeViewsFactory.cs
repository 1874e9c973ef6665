/*
 * Every view is loaded through the resource command with default download settings, at a path from
 * the bee's resolver. Results are OperationResults, and an empty result means the load, or a later
 * step, was cancelled. Views that belong together are loaded through
 * TransactionsFacade.CreateAllOrDisposeAsync and checked as a single result. The larger builders
 * fill the views from the models and call DisposeIfCancelled at the end, so work cancelled midway
 * does not hand back a live view. SetupMap gives both map screens their section factory and
 * progress range, and milestones, side milestones and the character are placed on a map by
 * progress value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.Map.Views;
using BB.Bingo.RoomModules.Bee.MiniGame.Common;
using BB.Bingo.RoomModules.Bee.MiniGame.Purchase;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.PreRoundWidget;
using BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.Bee.Common
{
    /// <summary>
    /// Loads the bee's views from the paths its resolver gives and fills them from the models: the
    /// pre-round widget, the map popup and the mini game's screen with its milestones laid out on
    /// the scrollable map, the round feature bar and the round summary views.
    /// </summary>
    internal class BeeViewsFactory : IBeeViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IBeePathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public BeeViewsFactory(ICreateResourceCommand createResourceCommand,
            IUiFactory uiFactory,
            IBeePathResolver pathResolver,
            IRewardViewFactory rewardViewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<OperationResult<IBeePreRoundWidgetView>> CreatePreRoundWidgetViewAsync(int livesCount,
            BeeMilestoneModel milestoneModel, int currentMilestoneValue, bool isLastMilestone, bool isRewardsTooltipActive,
            CancellationToken token)
        {
            // A cancelled load is returned unchanged, with no view.
            var result = await CreateAsync<IBeePreRoundWidgetView>(_pathResolver.ResolvePreRoundWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            view.SetLivesCount(livesCount);
            view.AdjustMilestoneProgressBar(milestoneModel.StartValue, currentMilestoneValue, milestoneModel.EndValue, isLastMilestone);
            // The milestone's rewards fill the tooltip the widget opens with.
            if (isRewardsTooltipActive)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, milestoneModel.Rewards, token);
            }

            // If the token was cancelled during setup, the view that has already been filled is
            // disposed instead of being returned.
            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IBeeMapPopupView>> CreateMapViewAsync(BeeMiniGameModel miniGameModel, BeeConfig config,
            bool isFastModeBoostActive, CancellationToken token)
        {
            var result = await CreateAsync<IBeeMapPopupView>(_pathResolver.ResolveMapViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            var map = miniGameModel.CurrentMap;
            // The popup shows the current map at the current value with manual scrolling on,
            // unlike the mini game screen.
            SetupMap(view.MapComponent, map, miniGameModel.CurrentMilestoneValue, config, true);

            // The map shows the bee where it stands and each milestone, the reached ones collected.
            foreach (var milestone in map.Milestones)
            {
                // Because the converter sorts milestones by start value, the last one is the
                // highest and uses the final milestone's path.
                var isFinal = milestone == map.Milestones.Last();
                var milestoneView = _uiFactory.Create<IBeeMapMilestoneView>(isFinal
                    ? _pathResolver.ResolveInactiveModeFinalMilestoneViewPath()
                    : _pathResolver.ResolveInactiveModeRegularMilestoneViewPath());
                // A milestone counts as collected when its end value has been reached. For
                // example, with an end of 20, a current value of 20 is collected and 19 is not.
                if (milestone.EndValue <= miniGameModel.CurrentMilestoneValue)
                {
                    milestoneView.SetCollectedState();
                }

                // Each milestone view sits at its end value on the map.
                view.MapComponent.AddChildToProgress(milestoneView, milestone.EndValue);
            }

            var characterView = _uiFactory.Create<IBeeCharacterView>(_pathResolver.ResolveInactiveModeCharacterViewPath());
            // The flag is true when the current value is exactly some milestone's start. For
            // example, a value of 0 on a map whose first milestone starts at 0 gives true.
            characterView.SetDefaultState(map.Milestones.Any(m => m.StartValue == miniGameModel.CurrentMilestoneValue));
            if (isFastModeBoostActive)
            {
                characterView.SetFastModeState();
            }

            // The character is added after the milestones, at the current value.
            view.MapComponent.AddChildToProgress(characterView, miniGameModel.CurrentMilestoneValue);

            // Because of this guard, an empty map never reaches Last(). The info widget shows the
            // final milestone's rewards.
            if (map.Milestones.Count > 0)
            {
                await _setupRewardsComponentCommand.ExecuteAsync(view.InfoWidgetComponent.RewardsComponent, map.Milestones.Last().Rewards, token);
            }

            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IBeeMiniGameView>> CreateMiniGameViewAsync(BeeMiniGameModel miniGameModel, BeeConfig config,
            CancellationToken token)
        {
            // The screen and both of its milestone views are loaded together as one result.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IBeeMiniGameView>(_pathResolver.ResolveMiniGameViewPath(), token),
                () => CreateAsync<IBeeMilestoneView>(_pathResolver.ResolveRegularMilestoneViewPath(), token),
                () => CreateAsync<IBeeFinalMilestoneView>(_pathResolver.ResolveFinalMilestoneViewPath(), token),
                token);
            if (result.IsCancelled)
            {
                // An empty result stands for cancellation.
                return new OperationResult<IBeeMiniGameView>();
            }

            var (view, regularMilestoneView, finalMilestoneView) = result.Result;
            // The round is played on the map the bee stood on before it (the old one after a big win).
            var map = miniGameModel.OldMap;
            // The round is set up from the old map at the previous value. The milestone found
            // there may be null, and in that case the milestone and final setup below is skipped.
            var milestone = miniGameModel.GetMilestone(map, miniGameModel.PreviousMilestoneValue);

            view.SetRegularMilestoneView(regularMilestoneView);
            view.SetFinalMilestoneView(finalMilestoneView);
            if (miniGameModel.IsFastModeActive)
            {
                finalMilestoneView.SetFastModeState();
            }

            // The mini game map is set to the previous value with manual scrolling off.
            SetupMap(view.MapComponent, map, miniGameModel.PreviousMilestoneValue, config, false);
            view.LivesCounterComponent.SetLivesCount(miniGameModel.PreviousLivesCount);

            if (milestone != null)
            {
                // Progress is counted from the milestone's start. For example, a milestone from 10
                // to 30 with a previous value of 18 gives MaxProgress 20 and Progress 8.
                regularMilestoneView.MaxProgress = milestone.EndValue - milestone.StartValue;
                regularMilestoneView.Progress = miniGameModel.PreviousMilestoneValue - milestone.StartValue;
                view.ChargeBarComponent.AdjustMilestoneProgressBar(milestone.StartValue, miniGameModel.PreviousMilestoneValue,
                    milestone.EndValue, milestone == map.Milestones.Last());

                // If the reward views are cancelled, the screen is disposed and an empty result is
                // returned.
                var rewardViews = await CreateRegularMilestoneRewardViewsAsync(milestone.Rewards, token);
                if (rewardViews.IsCancelled)
                {
                    view.Dispose();
                    return new OperationResult<IBeeMiniGameView>();
                }

                // The reward views come back in the same order as milestone.Rewards, so index i
                // pairs each view with its reward and amount.
                var amounts = BeeUtils.GetBeeRewardAmountsSet(milestone.Rewards);
                for (var i = 0; i < rewardViews.Result.Length; i++)
                {
                    regularMilestoneView.SetReward(rewardViews.Result[i], i, amounts.GetRewardAmount(milestone.Rewards[i]));
                }

                var finalMilestone = map.Milestones.Last();
                finalMilestoneView.MaxProgress = finalMilestone.EndValue - finalMilestone.StartValue;
                // The clamp keeps progress from going negative before the final milestone. For
                // example, a previous value of 18 with a final milestone from 40 to 60 gives
                // Progress 0 and MaxProgress 20.
                finalMilestoneView.Progress = Math.Max(0, miniGameModel.PreviousMilestoneValue - finalMilestone.StartValue);
                await _setupRewardsComponentCommand.ExecuteAsync(finalMilestoneView.RewardsComponent, finalMilestone.Rewards, token);
            }

            // The side milestones sit on the map at their values, alternately left and right.
            var emplacement = BeeAdditionalMilestoneEmplacement.Left;
            foreach (var additionalMilestone in map.AdditionalMilestones)
            {
                var additionalMilestoneView = CreateAdditionalMilestoneView();
                additionalMilestoneView.SetType(additionalMilestone.Type);
                additionalMilestoneView.SetEmplacement(emplacement);
                view.MapComponent.AddChildToProgress(additionalMilestoneView, additionalMilestone.Value);
                // Placement alternates Left, Right, Left, and so on, in ascending value order.
                emplacement = emplacement == BeeAdditionalMilestoneEmplacement.Left
                    ? BeeAdditionalMilestoneEmplacement.Right
                    : BeeAdditionalMilestoneEmplacement.Left;
            }

            return DisposeIfCancelled(view, token);
        }

        public async Task<OperationResult<IBeeRoundFeatureBarView>> CreateRoundProgressBarViewAsync(int modeIndex, bool isFastModeBoostActive,
            CancellationToken token)
        {
            // The bar and its content view, chosen by modeIndex, are loaded together. The content
            // is then set into the bar.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IBeeRoundFeatureBarView>(_pathResolver.ResolveRoundFeatureBarViewPath(), token),
                () => CreateAsync<IBeeRoundFeatureBarContentView>(_pathResolver.ResolveRoundFeatureBarContentViewPath(modeIndex), token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IBeeRoundFeatureBarView>();
            }

            var (barView, contentView) = result.Result;
            barView.SetBarContentView(contentView);
            if (isFastModeBoostActive)
            {
                contentView.SetFastModeState();
            }

            return new OperationResult<IBeeRoundFeatureBarView>(barView);
        }

        public async Task<OperationResult<IBeeWinStateView>> CreateWinStateViewAsync(bool isFastModeBoostActive, CancellationToken token)
        {
            var result = await CreateAsync<IBeeWinStateView>(_pathResolver.ResolveWinStateViewPath(), token);
            // Fast mode is applied only when the view actually loaded. A cancelled result is
            // returned as it is.
            if (result.IsCompleted && isFastModeBoostActive)
            {
                result.Result.SetFastModeState();
            }

            return result;
        }

        public async Task<OperationResult<IBeeTryAgainPopupView>> CreateTryAgainPopupViewAsync(int livesCount, bool isFastModeBoostActive,
            CancellationToken token)
        {
            var result = await CreateAsync<IBeeTryAgainPopupView>(_pathResolver.ResolveTryAgainPopupViewPath(), token);
            if (result.IsCompleted)
            {
                // Lives and fast mode are set only on a loaded popup.
                result.Result.SetLivesCount(livesCount);
                if (isFastModeBoostActive)
                {
                    result.Result.SetFastModeState();
                }
            }

            return result;
        }

        public Task<OperationResult<IBeeRewardContainerView>> CreateRewardContainerViewAsync(CancellationToken token) =>
            CreateAsync<IBeeRewardContainerView>(_pathResolver.ResolveRewardContainerViewPath(), token);

        public Task<OperationResult<IBeeChestRewardContainerView>> CreateChestRewardContainerViewAsync(CancellationToken token) =>
            CreateAsync<IBeeChestRewardContainerView>(_pathResolver.ResolveStagedChestContainerViewPath(), token);

        public async Task<OperationResult<IBeeProgressStateView>> CreateProgressStateViewAsync(bool isFastModeBoostActive, CancellationToken token)
        {
            var result = await CreateAsync<IBeeProgressStateView>(_pathResolver.ResolveProgressStateViewPath(), token);
            if (result.IsCompleted && isFastModeBoostActive)
            {
                result.Result.SetFastModeState();
            }

            return result;
        }

        public async Task<OperationResult<IBeeBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, bool isFastModeBoostActive,
            CancellationToken token)
        {
            var result = await CreateAsync<IBeeBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(modeIndex), token);
            if (result.IsCompleted && isFastModeBoostActive)
            {
                result.Result.SetFastModeState();
            }

            return result;
        }

        public Task<OperationResult<IBeeLivesReplenishmentView>> CreateLivesReplenishmentViewAsync(int livesCount, CancellationToken token) =>
            CreateAsync<IBeeLivesReplenishmentView>(_pathResolver.ResolveLivesReplenishmentViewPath(livesCount), token);

        public Task<OperationResult<IBeeRewardExplosionStateView>> CreateRewardExplosionStateViewAsync(CancellationToken token) =>
            CreateAsync<IBeeRewardExplosionStateView>(_pathResolver.ResolveRewardExplosionStateViewPath(), token);

        public async Task<OperationResult<IBeeBingoAnimationFlyItemView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex,
            bool isFastModeBoostActive, CancellationToken token)
        {
            var result = await CreateAsync<IBeeBingoAnimationFlyItemView>(_pathResolver.ResolveFlyItemViewPath(modeIndex), token);
            if (result.IsCompleted && isFastModeBoostActive)
            {
                result.Result.SetFastModeState();
            }

            return result;
        }

        public async Task<OperationResult<IBeePurchasePopupView>> CreatePurchasePopupViewAsync(IContentView purchaseView, CancellationToken token)
        {
            var result = await CreateAsync<IBeePurchasePopupView>(_pathResolver.ResolvePurchasePopupViewPath(), token);
            // The purchase view is handed to the popup only when the popup loaded.
            if (result.IsCompleted)
            {
                result.Result.SetPurchaseView(purchaseView);
            }

            return result;
        }

        public async Task<OperationResult<IBeeRewardContainersStateView>> CreateRewardContainersStateViewAsync(bool isFastModeBoostActive,
            CancellationToken token)
        {
            var result = await CreateAsync<IBeeRewardContainersStateView>(_pathResolver.ResolveRewardContainersStateViewPath(), token);
            if (result.IsCompleted && isFastModeBoostActive)
            {
                result.Result.SetFastModeState();
            }

            return result;
        }

        public Task<OperationResult<IContentView[]>> CreateRegularMilestoneRewardViewsAsync(IReadOnlyList<RewardModel> rewards,
            CancellationToken token)
        {
            // One reward view is created per reward, in the same order, as a single result.
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                rewards.Select(r => (Func<Task<OperationResult<IContentView>>>)(() => _rewardViewFactory.CreateAsync(r, token))).ToArray());
        }

        public IBeeAdditionalMilestoneView CreateAdditionalMilestoneView() =>
            _uiFactory.Create<IBeeAdditionalMilestoneView>(_pathResolver.ResolveAdditionalMilestoneViewPath());

        public Task<OperationResult<IBeeAdditionalRewardView[]>> CreateAdditionalRewardViewsAsync(IReadOnlyList<RewardModel> rewards,
            CancellationToken token)
        {
            // Each additional reward view is a container plus its reward view, built one per
            // reward and in order.
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                rewards.Select(r => (Func<Task<OperationResult<IBeeAdditionalRewardView>>>)(() => CreateAdditionalRewardViewAsync(r, token))).ToArray());
        }

        public Task<OperationResult<IBeeTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token) =>
            CreateAsync<IBeeTutorialPopupView>(_pathResolver.ResolveTutorialPopupViewPath(), token);

        private async Task<OperationResult<IBeeAdditionalRewardView>> CreateAdditionalRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            // The container and its reward's content are loaded together, and the content is
            // placed into the container.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateAsync<IBeeAdditionalRewardView>(_pathResolver.ResolveAdditionalRewardViewPath(), token),
                () => _rewardViewFactory.CreateAsync(reward, token),
                token);
            if (result.IsCancelled)
            {
                return new OperationResult<IBeeAdditionalRewardView>();
            }

            var (view, rewardView) = result.Result;
            view.SetRewardView(rewardView);
            return new OperationResult<IBeeAdditionalRewardView>(view);
        }

        /// <summary>
        /// The map's sections come from the page view, PointsPerSection progress points each; the
        /// map runs up to the final milestone.
        /// </summary>
        private void SetupMap(IBeeScrollableMapComponent map, BeeMapModel mapModel, int value, BeeConfig config, bool isManualScrollEnabled)
        {
            // The range ends at the last milestone's end value. For example, ends of 20 and 50
            // give 50, and a map with no milestones gives 0.
            var max = mapModel.Milestones.Count == 0 ? 0 : mapModel.Milestones.Last().EndValue;
            // The map gets a factory for page views, not ready-made sections, along with the
            // configured initial capacity.
            map.SetSectionFactory(() => _uiFactory.Create<IBeeScrollableMapSectionView>(_pathResolver.ResolvePageViewPath()),
                config.SectionsInitialCapacity);
            // The value, the range, the points per section and the scroll flag are handed over
            // together in one call.
            map.SetupProgress(value, max, config.PointsPerSection, isManualScrollEnabled);
        }

        /// <summary>
        /// Every load uses the default download settings.
        /// </summary>
        private Task<OperationResult<TView>> CreateAsync<TView>(string path, CancellationToken token) where TView : IContentView =>
            _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token);

        private static OperationResult<TView> DisposeIfCancelled<TView>(TView view, CancellationToken token) where TView : IContentView
        {
            // This is checked only after all setup awaits, so cancellation during setup still
            // disposes the finished view.
            if (token.IsCancellationRequested)
            {
                view.Dispose();
                return new OperationResult<TView>();
            }

            return new OperationResult<TView>(view);
        }
    }
}
