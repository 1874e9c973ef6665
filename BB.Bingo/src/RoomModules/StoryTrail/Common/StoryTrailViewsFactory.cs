/*
 * Every view here is made the same way through CreateAsync: the resource command loads the asset
 * at the path the path resolver gives, and an optional setup action runs on the view only when
 * that load completes. Views that take caller data get it through that setup action, so a failed
 * or cancelled load never touches the data. The grand win and uncompleted quest views then go
 * through SetupRewardsAsync, which fills their rewards component. If the token is cancelled during
 * that step, the view is disposed and an empty result is returned. Every method returns an
 * OperationResult, so callers must check it before using the view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Bingo.RoomModules.StoryTrail.PreRound.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    /// <summary>
    /// Creates the story trail views from the skin's downloaded resources, at the paths the path
    /// resolver gives; a view that takes data (modes, items count, rewards, quest, mode) is set up
    /// with it before it is handed back.
    /// </summary>
    internal class StoryTrailViewsFactory : IStoryTrailViewsFactory
    {
        /// <summary>
        /// Shared by every create method through CreateAsync, always with DownloadSettings.Default.
        /// </summary>
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Some paths depend on the caller's arguments (road direction, bingo animation mode); the
        /// rest take none.
        /// </summary>
        private readonly IStoryTrailPathResolver _pathResolver;
        /// <summary>
        /// Used only by SetupRewardsAsync, for the two views that carry a rewards component.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public StoryTrailViewsFactory(ICreateResourceCommand createResourceCommand, IStoryTrailPathResolver pathResolver,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public Task<OperationResult<IStoryTrailMiniGameView>> CreateMiniGameViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailMiniGameView>(_pathResolver.ResolveMiniGameViewPath(), token);

        public Task<OperationResult<IStoryTrailPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailPreRoundProgressWidgetView>(_pathResolver.ResolvePreRoundProgressWidgetViewPath(), token);

        /// <summary>
        /// maxModeIndex reaches SetModesLayout only after a completed load, so the view is never
        /// handed back without its modes layout.
        /// </summary>
        public Task<OperationResult<IStoryTrailBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(int maxModeIndex, CancellationToken token) =>
            CreateAsync<IStoryTrailBffOverCardSelectionView>(_pathResolver.ResolveBffOverCardSelectionViewPath(), token,
                view => view.SetModesLayout(maxModeIndex));

        /// <summary>
        /// Road and crossroad milestone rewards share one view interface; only the resolved path
        /// differs, and for roads it depends on the direction.
        /// </summary>
        public Task<OperationResult<IStoryTrailMilestoneRewardsView>> CreateRoadMilestoneRewardsViewAsync(string direction, CancellationToken token) =>
            CreateAsync<IStoryTrailMilestoneRewardsView>(_pathResolver.ResolveRoadMilestoneRewardsViewPath(direction), token);

        public Task<OperationResult<IStoryTrailMilestoneRewardsView>> CreateCrossroadMilestoneRewardsViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailMilestoneRewardsView>(_pathResolver.ResolveCrossroadMilestoneRewardsViewPath(), token);

        /// <summary>
        /// The items count is applied during setup, so a completed result always carries it.
        /// </summary>
        public Task<OperationResult<IStoryTrailMiniGameDisconnectionPopupView>> CreateMiniGameDisconnectionPopupViewAsync(int itemsCount, CancellationToken token) =>
            CreateAsync<IStoryTrailMiniGameDisconnectionPopupView>(_pathResolver.ResolveMiniGameDisconnectionPopupViewPath(), token,
                view => view.SetProgressItemsCount(itemsCount));

        public async Task<OperationResult<IRewardsSummaryPopup>> CreateMiniGameSummaryPopupViewAsync(CancellationToken token)
        {
            // The mini game's summary popup view is the rewards summary popup the command shows.
            var result = await CreateAsync<IStoryTrailMiniGameSummaryPopupView>(_pathResolver.ResolveMiniGameSummaryPopupViewPath(), token);
            // A generic result can't be converted to another type argument, so a load that did not
            // complete maps to a new empty result. A completed one is cast, which throws
            // InvalidCastException if the loaded view does not implement IRewardsSummaryPopup.
            return result.IsCompleted
                ? new OperationResult<IRewardsSummaryPopup>((IRewardsSummaryPopup)result.Result)
                : new OperationResult<IRewardsSummaryPopup>();
        }

        public Task<OperationResult<IStoryTrailQuestCompletedView>> CreateQuestCompletedViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailQuestCompletedView>(_pathResolver.ResolveQuestCompletedViewPath(), token);

        public async Task<OperationResult<IStoryTrailGrandWinView>> CreateGrandWinViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token)
        {
            // The view is loaded first, and its rewards are filled only afterwards, by
            // SetupRewardsAsync.
            var result = await CreateAsync<IStoryTrailGrandWinView>(_pathResolver.ResolveGrandWinViewPath(), token);
            return await SetupRewardsAsync(result, view => view.RewardsComponent, rewards, token);
        }

        public Task<OperationResult<IStoryTrailCharacterView>> CreateGrandWinCharacterViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailCharacterView>(_pathResolver.ResolveGrandWinCharacterViewPath(), token);

        public async Task<OperationResult<IStoryTrailUncompletedQuestView>> CreateUncompletedQuestViewAsync(StoryTrailQuestModel quest, CancellationToken token)
        {
            // Counts go in before the rewards; for example, 3 collected of 5 required are passed
            // as (3, 5).
            var result = await CreateAsync<IStoryTrailUncompletedQuestView>(_pathResolver.ResolveUncompletedQuestViewPath(), token,
                view => view.SetCollectedItemsCount(quest.CollectedItemsCount, quest.RequiredItemsCount));
            // The rewards come from the same quest model as the counts.
            return await SetupRewardsAsync(result, view => view.RewardsComponent, quest.Rewards, token);
        }

        public Task<OperationResult<IStoryTrailMiniGameProgressBarView>> CreateMiniGameProgressBarViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailMiniGameProgressBarView>(_pathResolver.ResolveMiniGameProgressBarViewPath(), token);

        public Task<OperationResult<IStoryTrailSummaryRewardsListView>> CreateSummaryCollectedMilestonesViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailSummaryRewardsListView>(_pathResolver.ResolveSummaryCollectedMilestonesViewPath(), token);

        public Task<OperationResult<IStoryTrailSummaryCompletedQuestView>> CreateSummaryCompletedQuestViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailSummaryCompletedQuestView>(_pathResolver.ResolveSummaryCompletedQuestViewPath(), token);

        public Task<OperationResult<IStoryTrailSummaryUncompletedQuestView>> CreateSummaryUncompletedQuestViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailSummaryUncompletedQuestView>(_pathResolver.ResolveSummaryUncompletedQuestViewPath(), token);

        public Task<OperationResult<IStoryTrailSummaryRewardsListView>> CreateSummaryGrandRewardsViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailSummaryRewardsListView>(_pathResolver.ResolveSummaryGrandRewardsViewPath(), token);

        public Task<OperationResult<IStoryTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token) =>
            CreateAsync<IStoryTrailRoundFeatureBarView>(_pathResolver.ResolveRoundFeatureBarViewPath(), token);

        /// <summary>
        /// Here currentMode selects the asset path itself, while the fly item view below uses one
        /// path and gets the mode through setup.
        /// </summary>
        public Task<OperationResult<IStoryTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int currentMode, CancellationToken token) =>
            CreateAsync<IStoryTrailBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(currentMode), token);

        public Task<OperationResult<IStoryTrailBingoAnimationFlyItemView>> CreateBingoAnimationFlyItemViewAsync(int currentMode, CancellationToken token) =>
            CreateAsync<IStoryTrailBingoAnimationFlyItemView>(_pathResolver.ResolveBingoAnimationFlyItemViewPath(), token,
                view => view.SetMode(currentMode));

        /// <summary>
        /// Returns the command's result unchanged; setup may be null, and then the view comes back
        /// as loaded.
        /// </summary>
        private async Task<OperationResult<T>> CreateAsync<T>(string path, CancellationToken token, Action<T> setup = null) where T : IContentView
        {
            var result = await _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token);
            if (result.IsCompleted)
            {
                // Setup runs synchronously before the result leaves, so callers never see a
                // half-configured view.
                setup?.Invoke(result.Result);
            }
            return result;
        }

        /// <summary>
        /// Fills the view's rewards component; a view whose rewards setup is cancelled is disposed.
        /// </summary>
        private async Task<OperationResult<T>> SetupRewardsAsync<T>(OperationResult<T> result, Func<T, BB.Features.Views.Components.IRewardsComponent> component,
            IReadOnlyList<RewardModel> rewards, CancellationToken token) where T : IContentView
        {
            // Only IsCancelled is checked, and it is the guard against reading Result of a load
            // that produced no view.
            if (result.IsCancelled)
            {
                return result;
            }

            // The component selector picks which of the view's components receives the rewards
            // list.
            await _setupRewardsComponentCommand.ExecuteAsync(component(result.Result), rewards, token);
            // Cancellation is checked after the await because the command may return early once
            // the token is cancelled.
            if (token.IsCancellationRequested)
            {
                // The caller gets an empty result and never receives this view, so it is disposed
                // here to avoid leaving it alive.
                result.Result.Dispose();
                return new OperationResult<T>();
            }
            return result;
        }
    }
}
