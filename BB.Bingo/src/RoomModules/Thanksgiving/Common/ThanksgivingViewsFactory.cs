/*
 * Builds the thanksgiving feature's views. Each async method loads its asset through LoadAsync at
 * a path from the path resolver. It returns the load's own result at once if that load was
 * cancelled, and otherwise configures the view from the arguments. Small child views, such as
 * milestones, explosions and the pre-round follower, are created synchronously through the UI
 * factory and handed to their parent component. When reward setup is awaited after the load,
 * CancelledDisposes rechecks the token so a view finished too late is dropped. Milestones are
 * placed with PositionPercent, from balanced positions against the tier size.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    /// <summary>
    /// Creates the thanksgiving views from the paths the resolver gives and fills them from the
    /// models handed in: milestone views placed along the tier by balanced position, reward views
    /// and texts, the mode and boost states. A cancelled load returns an empty result and disposes
    /// what was made.
    /// </summary>
    internal class ThanksgivingViewsFactory : IThanksgivingViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Gives every asset path used here, including the mode-indexed paths for the bar content
        /// and the bingo animations.
        /// </summary>
        private readonly IThanksgivingPathResolver _pathResolver;
        /// <summary>
        /// Builds a reward's icon view synchronously; used for the summary boxes and rows.
        /// </summary>
        private readonly IRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// Gives the short description text placed beside a reward in the summary boxes and rows.
        /// </summary>
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        /// <summary>
        /// Fills a rewards component from a reward list. It is awaited, so cancellation can arrive
        /// while it runs; this is why its callers recheck the token afterwards.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public ThanksgivingViewsFactory(ICreateResourceCommand createResourceCommand, IUiFactory uiFactory,
            IThanksgivingPathResolver pathResolver, IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// Loads the mini game view and fills its complete popup's rewards with the finish rewards.
        /// </summary>
        public async Task<OperationResult<IThanksgivingMiniGameView>> CreateMiniGameViewAsync(IReadOnlyList<RewardModel> finishRewards, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingMiniGameView>(_pathResolver.ResolveMiniGameViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            await _setupRewardsComponentCommand.ExecuteAsync(result.Result.CompletePopupComponent.RewardsComponent, finishRewards, token);
            // The token is checked again after the reward setup, since the load itself succeeded
            // before it.
            return CancelledDisposes(result, token);
        }

        /// <summary>
        /// The level's milestones but the last go onto the tier and its midget at their balanced
        /// place; the finish rewards go to the grand reward.
        /// </summary>
        public async Task<OperationResult<IThanksgivingMiniGameContentView>> CreateMiniGameContentViewAsync(ThanksgivingMiniGameLevelModel levelModel, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingMiniGameContentView>(_pathResolver.ResolveMiniGameContentViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            var tier = levelModel.TierModel;
            // Each milestone is added twice, to the tier and to its midget, with the same percent
            // so that both tracks line up.
            foreach (var milestone in tier.Milestones)
            {
                if (milestone.IsLast)
                {
                    continue;
                }

                // For example, BalancedPosition 30 on a tier of Size 120 gives 0.25, a quarter of
                // the way along.
                var percent = PositionPercent(milestone.BalancedPosition, tier.Size);
                view.TierComponent.AddMilestoneView(milestone.Number, percent,
                    _uiFactory.Create<IThanksgivingMiniGameMilestoneView>(_pathResolver.ResolveMiniGameMilestoneViewPath()));
                view.TierMidgetComponent.AddMilestoneView(milestone.Number, percent,
                    _uiFactory.Create<IThanksgivingMidgetMilestoneView>(_pathResolver.ResolveMidgetMilestoneViewPath()));
            }

            // The midget's starting progress is measured against the same tier size as its
            // milestones.
            view.TierMidgetComponent.InitProgress(levelModel.ProgressModel.BalancedInitialProgress, tier.Size);
            await _setupRewardsComponentCommand.ExecuteAsync(view.GrandRewardComponent.RewardsComponent, tier.FinishRewards, token);
            return CancelledDisposes(result, token);
        }

        /// <summary>
        /// Returned as loaded, with no setup, so a cancellation comes back as the load's own
        /// result.
        /// </summary>
        public Task<OperationResult<IThanksgivingCharacterFollowerView>> CreateMiniGameCharacterFollowerViewAsync(CancellationToken token) =>
            LoadAsync<IThanksgivingCharacterFollowerView>(_pathResolver.ResolveMiniGameCharacterFollowerViewPath(), token);

        /// <summary>
        /// Created synchronously, with no token; it uses the pre-round follower path, not the mini
        /// game one.
        /// </summary>
        public IThanksgivingCharacterFollowerView CreateCharacterFollowerView() =>
            _uiFactory.Create<IThanksgivingCharacterFollowerView>(_pathResolver.ResolvePreRoundCharacterFollowerViewPath());

        /// <summary>
        /// The small and big explosions share one interface and differ only by the path they load.
        /// </summary>
        public IThanksgivingMiniGameExplosion CreateMiniGameSmallExplosionView() =>
            _uiFactory.Create<IThanksgivingMiniGameExplosion>(_pathResolver.ResolveMiniGameSmallExplosionPath());

        public IThanksgivingMiniGameExplosion CreateMiniGameBigExplosionView() =>
            _uiFactory.Create<IThanksgivingMiniGameExplosion>(_pathResolver.ResolveMiniGameBigExplosionPath());

        public Task<OperationResult<IThanksgivingPreRoundModesWidgetView>> CreatePreRoundModesWidgetViewAsync(CancellationToken token) =>
            LoadAsync<IThanksgivingPreRoundModesWidgetView>(_pathResolver.ResolvePreRoundModesWidgetViewPath(), token);

        /// <summary>
        /// The bar holds the mode's content view; both show the boost state.
        /// </summary>
        public async Task<OperationResult<IThanksgivingRoundFeatureBarView>> CreateRoundProgressBarViewAsync(int modeIndex, bool isBoostActive, CancellationToken token)
        {
            // The bar and its content load one after the other; the content path depends on
            // modeIndex.
            var result = await LoadAsync<IThanksgivingRoundFeatureBarView>(_pathResolver.ResolveRoundFeatureBarViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var contentResult = await LoadAsync<IThanksgivingRoundFeatureBarContentView>(_pathResolver.ResolveRoundFeatureBarContentViewPath(modeIndex), token);
            if (contentResult.IsCancelled)
            {
                // The bar has already loaded, so it is disposed here and the caller never receives
                // a bar without content.
                result.Result.Dispose();
                return new OperationResult<IThanksgivingRoundFeatureBarView>();
            }

            // The content is set before SetBoostState, so the content is already in place when the
            // boost state is applied.
            result.Result.SetContentView(contentResult.Result);
            result.Result.SetBoostState(isBoostActive);
            return result;
        }

        /// <summary>
        /// modeIndex selects the asset; the fly item is returned as loaded.
        /// </summary>
        public Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, CancellationToken token) =>
            LoadAsync<IModFlyAnimView>(_pathResolver.ResolveBingoAnimationFlyItemViewPath(modeIndex), token);

        /// <summary>
        /// modeIndex selects the animation asset; no state is set on it.
        /// </summary>
        public Task<OperationResult<IThanksgivingBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, CancellationToken token) =>
            LoadAsync<IThanksgivingBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(modeIndex), token);

        /// <summary>
        /// The widget's indicator shows the round's milestones and the progress within the current
        /// one; its grand reward the tier's finish rewards.
        /// </summary>
        public async Task<OperationResult<IThanksgivingPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(ThanksgivingRoundModel roundModel, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingPreRoundProgressWidgetView>(_pathResolver.ResolvePreRoundProgressWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            var tier = roundModel.TierModel;
            // The last milestone gets no marker on the indicator.
            foreach (var milestone in tier.Milestones)
            {
                if (!milestone.IsLast)
                {
                    view.MilestonesIndicatorComponent.AddMilestoneView(milestone.Number, PositionPercent(milestone.BalancedPosition, tier.Size),
                        _uiFactory.Create<IThanksgivingProgressWidgetMilestoneView>(_pathResolver.ResolvePreRoundProgressWidgetMilestoneViewPath()));
                }
            }

            // SetProgress receives the current milestone's start balanced position, the current
            // balanced progress, and that milestone's own balanced position, in that order.
            view.MilestonesIndicatorComponent.SetProgress(tier.GetMilestoneStartBalancedPosition(roundModel.CurrentMilestoneNumber),
                roundModel.CurrentBalancedProgress, tier.GetMilestone(roundModel.CurrentMilestoneNumber).BalancedPosition);
            await _setupRewardsComponentCommand.ExecuteAsync(view.ProgressWidgetGrandRewardComponent.RewardsComponent, tier.FinishRewards, token);
            return CancelledDisposes(result, token);
        }

        /// <summary>
        /// The popup holds the maximized content (the tier with its milestones and the finish
        /// rewards) at the round's progress; the flag picks the popup's newer asset.
        /// </summary>
        public async Task<OperationResult<IThanksgivingPreRoundMaximizedPopupView>> CreatePreRoundMaximizedPopupViewAsync(ThanksgivingRoundModel roundModel, bool newAnimation, CancellationToken token)
        {
            // newAnimation switches only the popup asset; the content below loads from the same
            // path either way.
            var result = await LoadAsync<IThanksgivingPreRoundMaximizedPopupView>(newAnimation
                ? _pathResolver.ResolvePreRoundMaximizedPopupEvmViewPath()
                : _pathResolver.ResolvePreRoundWidgetMaximizedPopupViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var contentResult = await LoadAsync<IThanksgivingPreRoundMaximizedContentView>(_pathResolver.ResolvePreRoundWidgetMaximizedContentViewPath(), token);
            if (contentResult.IsCancelled)
            {
                // An empty result is returned when the content load is cancelled.
                return new OperationResult<IThanksgivingPreRoundMaximizedPopupView>();
            }

            var content = contentResult.Result;
            var tier = roundModel.TierModel;
            foreach (var milestone in tier.Milestones)
            {
                if (!milestone.IsLast)
                {
                    content.TierComponent.AddMilestoneView(milestone.Number, PositionPercent(milestone.BalancedPosition, tier.Size),
                        _uiFactory.Create<IThanksgivingMilestoneView>(_pathResolver.ResolvePreRoundMilestoneViewPath()));
                }
            }

            // The content goes into the popup before its grand rewards are set up.
            result.Result.SetContentView(content);
            await _setupRewardsComponentCommand.ExecuteAsync(content.GrandRewardComponent.RewardsComponent, tier.FinishRewards, token);
            // The token is checked here directly: cancellation during the reward setup returns an
            // empty result.
            return token.IsCancellationRequested ? new OperationResult<IThanksgivingPreRoundMaximizedPopupView>() : result;
        }

        /// <summary>
        /// Mode, progress and boost progress are applied only after a completed load; otherwise the
        /// load's result passes through unchanged.
        /// </summary>
        public async Task<OperationResult<IThanksgivingSummaryProgressView>> CreateSummaryProgressViewAsync(int mode, int progress, int boostProgress, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingSummaryProgressView>(_pathResolver.ResolveSummaryProgressViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
                result.Result.SetProgress(progress);
                result.Result.SetBoostProgress(boostProgress);
            }

            return result;
        }

        /// <summary>
        /// One box per reward, holding a fresh reward view and its short text. ThanksgivingAnimator
        /// loads these in one batch.
        /// </summary>
        public async Task<OperationResult<IThanksgivingSummaryRewardBoxView>> CreateSummaryRewardBoxViewAsync(RewardModel reward, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingSummaryRewardBoxView>(_pathResolver.ResolveSummaryRewardBoxViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetReward(_rewardViewFactory.Create(reward), RewardText(reward));
            }

            return result;
        }

        public Task<OperationResult<IThanksgivingSummaryGrandMilestoneRewardsView>> CreateSummaryGrandRewardsViewAsync(CancellationToken token) =>
            LoadAsync<IThanksgivingSummaryGrandMilestoneRewardsView>(_pathResolver.ResolveSummaryGrandRewardsViewPath(), token);

        /// <summary>
        /// A main summary row carries a reward view and its short text, just like the box.
        /// </summary>
        public async Task<OperationResult<IThanksgivingSummaryRowRewardView>> CreateSummaryRowRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingSummaryRowRewardView>(_pathResolver.ResolveSummaryRowRewardViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetReward(_rewardViewFactory.Create(reward), RewardText(reward));
            }

            return result;
        }

        /// <summary>
        /// An additional row takes only the reward view, with no text.
        /// </summary>
        public async Task<OperationResult<IThanksgivingSummaryRowAdditionalRewardView>> CreateSummaryRowAdditionalRewardViewAsync(RewardModel reward, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingSummaryRowAdditionalRewardView>(_pathResolver.ResolveSummaryRowAdditionalRewardViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetRewardView(_rewardViewFactory.Create(reward));
            }

            return result;
        }

        /// <summary>
        /// Loaded from ResolvePreRoundBffOverEvmViewPath; maxModeIndex sets its modes layout.
        /// </summary>
        public async Task<OperationResult<IThanksgivingPreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(int maxModeIndex, CancellationToken token)
        {
            var result = await LoadAsync<IThanksgivingPreRoundBffWidgetView>(_pathResolver.ResolvePreRoundBffOverEvmViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetModesLayout(maxModeIndex);
            }

            return result;
        }

        /// <summary>
        /// Every load here goes through the resource command with DownloadSettings.Default.
        /// </summary>
        private Task<OperationResult<TView>> LoadAsync<TView>(string path, CancellationToken token) where TView : IContentView =>
            _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, token);

        /// <summary>
        /// A view finished after the token was cancelled is disposed, and the caller gets an empty
        /// result.
        /// </summary>
        private static OperationResult<TView> CancelledDisposes<TView>(OperationResult<TView> result, CancellationToken token)
            where TView : IContentView
        {
            // Callers reach this only after a completed load, so Result is present whenever it has
            // to be disposed.
            if (!token.IsCancellationRequested)
            {
                return result;
            }

            result.Result.Dispose();
            return new OperationResult<TView>();
        }

        /// <summary>
        /// The tier components place a milestone at a fraction of the track (0.5 is its middle).
        /// </summary>
        private static float PositionPercent(int balancedPosition, int size) => size <= 0 ? 0f : (float)balancedPosition / size;

        /// <summary>
        /// Options carries the reward's item id and amount, and TextModes.Short asks for the short
        /// description.
        /// </summary>
        private string RewardText(RewardModel reward) =>
            _rewardDescriptionTextCreator.Create(reward.Type, new Options { Id = reward.ItemId, Amount = reward.Amount }, TextModes.Short);
    }
}
