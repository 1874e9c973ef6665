/*
 * Builds the catch-and-fire UI views. Every view comes from LoadAsync, which asks the resource
 * command for the path resolver's path with default download settings. The composite builders then
 * fill the loaded root view from the mini-game or round model, loading one child piece at a time
 * and checking the token after each await. On a cancel, Cancel disposes the piece just loaded and
 * then the partly built root. CancelledDisposes repeats the check once the last setup has run.
 * Both pre-round widgets hand their map to the shared CreatePreRoundTierContentViewAsync, and
 * final rewards are always flattened by FinalRewards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Bingo.RoomModules.CatchAndFire.Round.Views;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary;
using BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    /// <summary>
    /// Loads the catch-and-fire views by the path resolver's paths and fills them from the models
    /// handed in: a tier's map (its pages, the character in the round's mode, the final milestone
    /// at the level's end and the path bar's milestones), the pre-round widgets at the round's
    /// progress with the tier's extra and final rewards, the reward views and the mode of the
    /// round and summary views. A cancelled load disposes what it made and returns an empty result.
    /// </summary>
    internal class CatchAndFireViewsFactory : ICatchAndFireViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly ICatchAndFirePathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// Fills a rewards component from a reward list. Every reward panel built here goes through
        /// it, and each call is awaited or joined before the builder returns.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public CatchAndFireViewsFactory(ICreateResourceCommand createResourceCommand, IUiFactory uiFactory,
            ICatchAndFirePathResolver pathResolver, IRewardViewFactory rewardViewFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// Only loads the view and sets nothing on it, so whatever result the resource command
        /// gives is handed back unchanged.
        /// </summary>
        public Task<OperationResult<ICatchAndFireMiniGameView>> CreateMiniGameViewAsync(CancellationToken token) =>
            LoadAsync<ICatchAndFireMiniGameView>(_pathResolver.ResolveMiniGameViewPath(), token);

        /// <summary>
        /// The map of the level the run starts in, scrolled to the previous progress: its pages,
        /// the path bar's milestones, the final milestone with its rewards container at the level's
        /// end and the character in the round's mode with the collected items. A run that starts in
        /// the final phase gets the final bar with the tier's extra rewards.
        /// </summary>
        public async Task<OperationResult<ICatchAndFireTierContentView>> CreateTierContentViewAsync(
            CatchAndFireMiniGameModel miniGameModel, CatchAndFireConfig config, int modeIndex, CancellationToken token)
        {
            // StartProgressLevel is the level the run begins in. Its TierId selects every asset
            // path below, so all pieces of this map come from that one tier's asset set.
            var level = miniGameModel.StartProgressLevel;
            var tierId = level.TierId;
            var result = await LoadAsync<ICatchAndFireTierContentView>(_pathResolver.ResolveTierContentViewPath(tierId), token);
            // Nothing has been built yet, so a cancelled root load is returned as it is and there
            // is nothing to dispose.
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            // This map runs on absolute progress: PreviousProgress is its position and level.End
            // its end. The pre-round map works relative to the level's start instead.
            SetupMap(view.ScrollableMapComponent, level, miniGameModel.PreviousProgress, config, tierId);

            // The path bar spans level.Start to level.End and is filled up to PreviousProgress,
            // all in the same absolute units as the map.
            view.PathProgressBarComponent.InitializeProgressBar(level.Start, miniGameModel.PreviousProgress, level.End);
            // Milestones load one at a time, each awaited before the next, so they reach the bar
            // in the order of level.Milestones.
            foreach (var milestone in level.Milestones)
            {
                var milestoneResult = await LoadAsync<ICatchAndFireProgressBarMilestoneView>(
                    _pathResolver.ResolveProgressBarMilestoneViewPath(tierId), token);
                // A load can complete after the token has fired, so the token is checked as well
                // as the result. In that case DisposeIfCompleted drops the milestone just loaded
                // before Cancel disposes the root view.
                if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                {
                    return Cancel<ICatchAndFireTierContentView>(view, milestoneResult.DisposeIfCompleted);
                }

                // The bar gets the whole milestone model here. The pre-round widgets pass only its
                // position.
                view.PathProgressBarComponent.AddMilestoneView(milestoneResult.Result, milestone);
                if (milestone.IsCollected)
                {
                    // Milestones the player has already collected start in the open state rather
                    // than closed.
                    milestoneResult.Result.SetOpenState();
                }
            }

            var finalMilestoneResult = await LoadAsync<ICatchAndFireMapFinalMilestoneView>(
                _pathResolver.ResolveMapFinalMilestoneViewPath(tierId), token);
            if (finalMilestoneResult.IsCancelled || token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFireTierContentView>(view, finalMilestoneResult.DisposeIfCompleted);
            }

            // The final milestone sits at level.End, the far end of the map's absolute range.
            view.SetFinalMilestoneView(finalMilestoneResult.Result, level.End);
            var containerResult = await LoadAsync<ICatchAndFireMapFinalRewardsContainerView>(
                _pathResolver.ResolveMapFinalRewardsContainerViewPath(tierId), token);
            if (containerResult.IsCancelled || token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFireTierContentView>(view, containerResult.DisposeIfCompleted);
            }

            // The container is attached and the milestone set idle before its rewards are filled.
            // The rewards setup that follows is awaited without its own token check; a cancel
            // during it is caught by the character load's check below.
            finalMilestoneResult.Result.AddFinalRewardsContainerView(containerResult.Result);
            finalMilestoneResult.Result.SetIdleState();
            // Final rewards are read from PreviousMap, the same model the progress values above
            // come from.
            await _setupRewardsComponentCommand.ExecuteAsync(containerResult.Result.RewardsComponent, FinalRewards(miniGameModel.PreviousMap, tierId), token);

            var characterResult = await LoadAsync<ICatchAndFireMapCharacterView>(_pathResolver.ResolveMapCharacterViewPath(tierId), token);
            if (characterResult.IsCancelled || token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFireTierContentView>(view, characterResult.DisposeIfCompleted);
            }

            var character = characterResult.Result;
            // modeIndex chooses the character's look for the round's mode, and the collected item
            // count comes straight from the model.
            character.SetMode(modeIndex);
            character.SetCollectedItemsCount(miniGameModel.CollectedItems);
            view.SetCharacterView(character);

            // The info widget gets the same final rewards as the final milestone's container.
            // FinalRewards builds a fresh list for each call.
            await _setupRewardsComponentCommand.ExecuteAsync(view.InfoWidgetComponent.RewardsComponent, FinalRewards(miniGameModel.PreviousMap, tierId), token);
            // Only one bar is activated. In the final phase the final bar gets the same Start..End
            // range and PreviousProgress, then the tier's extra rewards and their timer with the
            // expiration and won flag.
            if (level.IsPathPhase)
            {
                view.ActivatePathProgressBar();
            }
            else
            {
                var extraRewards = miniGameModel.PreviousMap.GetTierExtraRewards(tierId);
                view.ActivateFinalProgressBar();
                view.FinalProgressBarComponent.InitializeProgressBar(level.Start, miniGameModel.PreviousProgress, level.End);
                await _setupRewardsComponentCommand.ExecuteAsync(view.FinalProgressBarComponent.RewardsComponent, extraRewards.Rewards, token);
                view.FinalProgressBarComponent.InitializeExtraRewardsTimer(extraRewards.Expiration, extraRewards.IsWon);
            }

            // The setups after the character load are awaited without a token check. This last
            // check disposes the whole finished view if the token fired during them.
            return CancelledDisposes(result, token);
        }

        /// <summary>
        /// Created synchronously through the UI factory, not the resource command, so there is no
        /// token and no OperationResult.
        /// </summary>
        public ICatchAndFireMapMilestoneView CreateMapMilestoneView(int tierId) =>
            _uiFactory.Create<ICatchAndFireMapMilestoneView>(_pathResolver.ResolveMapMilestoneViewPath(tierId));

        /// <summary>
        /// One milestone reward view per reward, all loaded from the same tier path. If any step is
        /// cancelled the whole array is discarded (see CreateRewardViewsAsync).
        /// </summary>
        public Task<OperationResult<ICatchAndFireRewardView[]>> CreateMilestoneRewardViewsAsync(
            IReadOnlyList<RewardModel> rewards, int tierId, CancellationToken token) =>
            CreateRewardViewsAsync<ICatchAndFireMilestoneRewardView>(_pathResolver.ResolveMilestoneRewardViewPath(tierId), rewards, token);

        public Task<OperationResult<ICatchAndFireRewardView[]>> CreateFinalMilestoneAdditionalRewardViewsAsync(
            IReadOnlyList<RewardModel> rewards, int tierId, CancellationToken token) =>
            CreateRewardViewsAsync<ICatchAndFireFinalMilestoneAdditionalRewardView>(
                _pathResolver.ResolveFinalMilestoneAdditionalRewardViewPath(tierId), rewards, token);

        public Task<OperationResult<ICatchAndFireFinalMilestoneRewardsContainerView>> CreateFinalMilestoneRewardsContainerViewAsync(
            int tierId, CancellationToken token) =>
            LoadAsync<ICatchAndFireFinalMilestoneRewardsContainerView>(_pathResolver.ResolveFinalMilestoneRewardsContainerViewPath(tierId), token);

        /// <summary>
        /// The widget shows the current level's phase and progress (the path phase with its
        /// milestones), the tier's extra rewards with their timer and its final rewards, and holds
        /// the tier's map.
        /// </summary>
        public async Task<OperationResult<ICatchAndFirePreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(
            CatchAndFireRoundModel roundModel, CatchAndFireConfig config, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFirePreRoundProgressWidgetView>(_pathResolver.ResolvePreRoundProgressWidgetViewPath(), token);
            // A cancelled root load is returned unchanged, because nothing else has been built
            // yet.
            if (result.IsCancelled)
            {
                return result;
            }

            var widget = result.Result;
            var level = roundModel.CurrentLevelModel;
            // Both phase components get the same absolute Start..End range and current progress.
            // SetPhaseState, given the tier and the phase flag, decides between them.
            widget.SetPhaseState(roundModel.CurrentTier, level.IsPathPhase);
            widget.PathPhaseComponent.SetProgress(level.Start, roundModel.CurrentProgress, level.End);
            widget.FinalPhaseComponent.SetProgress(level.Start, roundModel.CurrentProgress, level.End);
            // Milestone markers exist only in the path phase. They are placed by Position alone
            // and marked when already collected.
            if (level.IsPathPhase)
            {
                foreach (var milestone in level.Milestones)
                {
                    var milestoneResult = await LoadAsync<ICatchAndFireProgressWidgetMilestoneView>(
                        _pathResolver.ResolvePreRoundProgressWidgetMilestoneViewPath(), token);
                    if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                    {
                        return Cancel<ICatchAndFirePreRoundProgressWidgetView>(widget, milestoneResult.DisposeIfCompleted);
                    }

                    widget.PathPhaseComponent.AddMilestoneView(milestoneResult.Result, milestone.Position);
                    if (milestone.IsCollected)
                    {
                        milestoneResult.Result.SetCollectedState();
                    }
                }
            }

            // The extra-rewards panel's timer gets only the expiration. The maps' final bar also
            // gets IsWon.
            var extraRewards = roundModel.CurrentMap.GetTierExtraRewards(roundModel.CurrentTier);
            var finalRewards = FinalRewards(roundModel.CurrentMap, roundModel.CurrentTier);
            widget.ExtraRewardsPanelComponent.InitializeExtraRewardsTimer(extraRewards.Expiration);
            // The four reward setups run at once, and WhenAll waits for all of them. Two
            // components share the same finalRewards list. The tier rewards cover every tier in
            // the map, not only the current one.
            await Task.WhenAll(
                _setupRewardsComponentCommand.ExecuteAsync(widget.ExtraRewardsPanelComponent.ExtraRewardsComponent, extraRewards.Rewards, token),
                _setupRewardsComponentCommand.ExecuteAsync(widget.ExtraRewardsPanelComponent.TierRewardsComponent, finalRewards, token),
                _setupRewardsComponentCommand.ExecuteAsync(widget.RewardsComponent, finalRewards, token),
                SetupTierRewardsAsync(widget.TierContentWidgetComponent, roundModel.CurrentMap, token));
            // After WhenAll only the token can show a cancel. No separate piece was loaded here,
            // so only the widget is disposed.
            if (token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFirePreRoundProgressWidgetView>(widget, null);
            }

            // The map is built last. A cancelled map was already disposed by its own builder, and
            // DisposeIfCompleted covers one that completed.
            var tierContentResult = await CreatePreRoundTierContentViewAsync(roundModel, config, token);
            if (tierContentResult.IsCancelled || token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFirePreRoundProgressWidgetView>(widget, tierContentResult.DisposeIfCompleted);
            }

            widget.SetTierContentView(tierContentResult.Result);
            return result;
        }

        public Task<OperationResult<ICatchAndFireExtraRewardsContainerView>> CreateExtraRewardsContainerViewAsync(int tierId, CancellationToken token) =>
            LoadAsync<ICatchAndFireExtraRewardsContainerView>(_pathResolver.ResolveExtraRewardsContainerViewPath(tierId), token);

        public Task<OperationResult<ICatchAndFireUnlockTierView>> CreateUnlockTierViewAsync(int tierId, CancellationToken token) =>
            LoadAsync<ICatchAndFireUnlockTierView>(_pathResolver.ResolveUnlockTierViewPath(tierId), token);

        /// <summary>
        /// The mode is set only on a completed load; a cancelled result goes back to the caller
        /// unchanged. The other single-setting views below follow the same rule.
        /// </summary>
        public async Task<OperationResult<ICatchAndFirePreRoundFlyItemView>> CreatePreRoundFlyItemViewAsync(int mode, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFirePreRoundFlyItemView>(_pathResolver.ResolvePreRoundFlyItemViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
            }

            return result;
        }

        public Task<OperationResult<ICatchAndFireBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(CancellationToken token) =>
            LoadAsync<ICatchAndFireBffOverCardSelectionView>(_pathResolver.ResolveBffOverCardSelectionViewPath(), token);

        public Task<OperationResult<ICatchAndFireSummaryCollectedItemsView>> CreateSummaryCollectedItemsViewAsync(CancellationToken token) =>
            LoadAsync<ICatchAndFireSummaryCollectedItemsView>(_pathResolver.ResolveSummaryCollectedItemsViewPath(), token);

        public Task<OperationResult<ICatchAndFireSummaryPhaseView>> CreateSummaryPhaseViewAsync(
            CatchAndFirePhaseStateTypes type, int tierId, CancellationToken token) =>
            LoadAsync<ICatchAndFireSummaryPhaseView>(_pathResolver.ResolveSummaryPhaseViewPath(type, tierId), token);

        /// <summary>
        /// The required count the popup shows is set only when the view actually loaded.
        /// </summary>
        public async Task<OperationResult<ICatchAndFireTutorialPopupView>> CreateTutorialPopupViewAsync(
            int requiredCollectedItemsCount, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFireTutorialPopupView>(_pathResolver.ResolveTutorialPopupViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetRequiredCollectedItemsCount(requiredCollectedItemsCount);
            }

            return result;
        }

        public async Task<OperationResult<ICatchAndFireRoundSideWidgetView>> CreateRoundSideWidgetViewAsync(int mode, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFireRoundSideWidgetView>(_pathResolver.ResolveRoundSideWidgetViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
            }

            return result;
        }

        /// <summary>
        /// The loaded fly item is handed back as IModFlyAnimView, so the result is rebuilt: an
        /// empty one on a cancel, otherwise one wrapping the same view. Its mode goes through
        /// SetItemModeState, not SetMode.
        /// </summary>
        public async Task<OperationResult<IModFlyAnimView>> CreateRoundFlyItemViewAsync(int mode, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFireFlyItemView>(_pathResolver.ResolveRoundFlyItemViewPath(), token);
            if (result.IsCancelled)
            {
                return new OperationResult<IModFlyAnimView>();
            }

            result.Result.SetItemModeState(mode);
            return new OperationResult<IModFlyAnimView>(result.Result);
        }

        public async Task<OperationResult<ICatchAndFireBingoAnimationView>> CreateBingoAnimationViewAsync(int mode, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFireBingoAnimationView>(_pathResolver.ResolveBingoAnimationViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetMode(mode);
            }

            return result;
        }

        /// <summary>
        /// maxModeIndex sets how many modes the widget lays out, and only on a completed load.
        /// </summary>
        public async Task<OperationResult<ICatchAndFirePreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(int maxModeIndex, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFirePreRoundBffWidgetView>(_pathResolver.ResolvePreRoundBffWidgetViewPath(), token);
            if (result.IsCompleted)
            {
                result.Result.SetModesLayout(maxModeIndex);
            }

            return result;
        }

        /// <summary>
        /// The popup shows the tier's rewards and holds the tier's map, as the progress widget does.
        /// </summary>
        public async Task<OperationResult<ICatchAndFirePreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(
            CatchAndFireRoundModel roundModel, CatchAndFireConfig config, CancellationToken token)
        {
            var result = await LoadAsync<ICatchAndFirePreRoundMaximizedWidgetView>(_pathResolver.ResolvePreRoundMaximizedWidgetViewPath(), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var widget = result.Result;
            // Unlike the progress widget, this popup fills only its final rewards and the per-tier
            // rewards before the map. Both run concurrently.
            await Task.WhenAll(
                _setupRewardsComponentCommand.ExecuteAsync(widget.RewardsComponent, FinalRewards(roundModel.CurrentMap, roundModel.CurrentTier), token),
                SetupTierRewardsAsync(widget.TierContentWidgetComponent, roundModel.CurrentMap, token));
            if (token.IsCancellationRequested)
            {
                // Only the token can signal a cancel after WhenAll, and no extra piece needs
                // disposing.
                return Cancel<ICatchAndFirePreRoundMaximizedWidgetView>(widget, null);
            }

            var tierContentResult = await CreatePreRoundTierContentViewAsync(roundModel, config, token);
            if (tierContentResult.IsCancelled || token.IsCancellationRequested)
            {
                return Cancel<ICatchAndFirePreRoundMaximizedWidgetView>(widget, tierContentResult.DisposeIfCompleted);
            }

            widget.SetTierContentView(tierContentResult.Result);
            return result;
        }

        /// <summary>
        /// The tier's map as the pre-round widgets show it (the mini game's world asset): its
        /// pages, the path bar's milestones at the level's progress, the final milestone at the
        /// level's end and the character at the current progress, on the level's scroll range.
        /// </summary>
        private async Task<OperationResult<ICatchAndFirePreRoundTierContentView>> CreatePreRoundTierContentViewAsync(
            CatchAndFireRoundModel roundModel, CatchAndFireConfig config, CancellationToken token)
        {
            // The round's current level and tier are used here, not the level a mini-game run
            // started in.
            var level = roundModel.CurrentLevelModel;
            var tierId = roundModel.CurrentTier;
            // The same tier content asset as the mini game's map, loaded through the pre-round
            // view interface.
            var result = await LoadAsync<ICatchAndFirePreRoundTierContentView>(_pathResolver.ResolveTierContentViewPath(tierId), token);
            if (result.IsCancelled)
            {
                return result;
            }

            var view = result.Result;
            // The map calls this factory whenever it needs a page. Each page is created
            // synchronously from the tier's page path, and SectionsInitialCapacity goes along as
            // the initial capacity.
            view.ScrollableMapComponent.SetSectionFactory(
                () => _uiFactory.Create<ICatchAndFireScrollableMapSectionView>(_pathResolver.ResolvePageViewPath(tierId)),
                config.SectionsInitialCapacity);
            // In the path phase the map is relative to the level, running from 0 to Length at
            // CurrentLevelProgress. Example: Length 300 with 2 milestones gives 300 / 3 = 100
            // points per milestone span, and MilestonesPerPageCount 2 makes each page 200 points.
            if (level.IsPathPhase)
            {
                // The range the widgets' controllers set again, so the map's children are placed on it.
                view.ScrollableMapComponent.SetupProgress(roundModel.CurrentLevelProgress, level.Length,
                    level.Length / (level.Milestones.Count + 1) * config.MilestonesPerPageCount, true);
                // The bar uses the same relative 0..Length range, so milestone positions are
                // shifted by level.Start below. Example: Start 1000 and a milestone at 1100 place
                // it at 100.
                view.PathProgressBarComponent.InitializeProgressBar(0, roundModel.CurrentLevelProgress, level.Length);
                foreach (var milestone in level.Milestones)
                {
                    var milestoneResult = await LoadAsync<ICatchAndFireProgressWidgetMilestoneView>(
                        _pathResolver.ResolvePreRoundProgressWidgetMilestoneViewPath(), token);
                    if (milestoneResult.IsCancelled || token.IsCancellationRequested)
                    {
                        return Cancel<ICatchAndFirePreRoundTierContentView>(view, milestoneResult.DisposeIfCompleted);
                    }

                    view.PathProgressBarComponent.AddMilestoneView(milestoneResult.Result, milestone.Position - level.Start);
                }

                // The two loads are awaited one after the other and checked together. On a cancel
                // the final milestone is disposed directly, and the character through Cancel along
                // with the root view.
                var finalMilestoneResult = await LoadAsync<IContentView>(_pathResolver.ResolvePreRoundMapFinalMilestoneViewPath(), token);
                var characterResult = await LoadAsync<ICatchAndFireMapCharacterView>(_pathResolver.ResolveMapCharacterViewPath(tierId), token);
                if (finalMilestoneResult.IsCancelled || characterResult.IsCancelled || token.IsCancellationRequested)
                {
                    finalMilestoneResult.DisposeIfCompleted();
                    return Cancel<ICatchAndFirePreRoundTierContentView>(view, characterResult.DisposeIfCompleted);
                }

                // The final milestone sits at Length, the relative end of the path range.
                view.SetFinalMilestoneView(finalMilestoneResult.Result, level.Length);
                view.SetCharacterView(characterResult.Result, roundModel.CurrentLevelProgress);
                view.ActivatePathProgressBar();
            }
            else
            {
                var extraRewards = roundModel.CurrentMap.GetTierExtraRewards(tierId);
                view.FinalProgressBarComponent.InitializeProgressBar(level.Start, roundModel.CurrentProgress, level.End);
                await _setupRewardsComponentCommand.ExecuteAsync(view.FinalProgressBarComponent.RewardsComponent, extraRewards.Rewards, token);
                view.FinalProgressBarComponent.InitializeExtraRewardsTimer(extraRewards.Expiration, extraRewards.IsWon);
                view.ActivateFinalProgressBar();
            }

            // The bar is shown in both phases, after whichever one was activated.
            view.ShowProgressBar();
            // The final-phase rewards setup is awaited without a token check, so this last check
            // disposes the whole view if the token fired during it.
            return CancelledDisposes(result, token);
        }

        /// <summary>
        /// The mini game's map scrolls over the level in pages of MilestonesPerPageCount milestone
        /// spans, starting at the given progress.
        /// </summary>
        private void SetupMap(ICatchAndFireScrollableMapComponent map, CatchAndFireLevelModel level, float progress,
            CatchAndFireConfig config, int tierId)
        {
            map.SetSectionFactory(
                () => _uiFactory.Create<ICatchAndFireScrollableMapSectionView>(_pathResolver.ResolvePageViewPath(tierId)),
                config.SectionsInitialCapacity);
            // Page size is in progress points per milestone span times milestones per page.
            // Example: Length 400 with 3 milestones gives 100 per span, and MilestonesPerPageCount
            // 2 makes 200. The map still ends at the absolute level.End.
            var perSectionPoints = level.Length / (level.Milestones.Count + 1) * config.MilestonesPerPageCount;
            // Unlike the pre-round map's call, no fourth argument is passed here.
            map.SetupProgress(progress, level.End, perSectionPoints);
        }

        /// <summary>
        /// One reward view a reward, each holding the reward's own view.
        /// </summary>
        private async Task<OperationResult<ICatchAndFireRewardView[]>> CreateRewardViewsAsync<TView>(
            string path, IReadOnlyList<RewardModel> rewards, CancellationToken token)
            where TView : class, ICatchAndFireRewardView
        {
            // Wrappers that are complete go into this list so they can all be disposed if a later
            // reward is cancelled. An empty reward list yields an empty array.
            var views = new List<ICatchAndFireRewardView>();
            foreach (var reward in rewards)
            {
                var viewResult = await LoadAsync<TView>(path, token);
                // The reward's own view is requested only after its wrapper loaded. Otherwise an
                // empty result is used in its place, and the check below ends the loop.
                var rewardResult = viewResult.IsCompleted
                    ? await _rewardViewFactory.CreateAsync(reward, token)
                    : new OperationResult<IContentView>();
                // On any cancel everything built so far is disposed: the current wrapper, the
                // current reward view and every earlier wrapper in the list. The caller never gets
                // a partial array.
                if (viewResult.IsCancelled || rewardResult.IsCancelled || token.IsCancellationRequested)
                {
                    viewResult.DisposeIfCompleted();
                    if (rewardResult.IsCompleted)
                    {
                        rewardResult.Result.Dispose();
                    }

                    views.ForEach(v => v.Dispose());
                    return new OperationResult<ICatchAndFireRewardView[]>();
                }

                viewResult.Result.SetRewardView(rewardResult.Result);
                views.Add(viewResult.Result);
            }

            return new OperationResult<ICatchAndFireRewardView[]>(views.ToArray());
        }

        /// <summary>
        /// Each tier's rewards slots show the milestone rewards of the tier's final level, one
        /// milestone a slot.
        /// </summary>
        private Task SetupTierRewardsAsync(ICatchAndFireTierContentWidgetComponent component, CatchAndFireMapModel map, CancellationToken token)
        {
            var tasks = new List<Task>();
            // Tier ids are taken once each, in the order their levels first appear in the map.
            foreach (var tierId in map.Levels.Select(l => l.TierId).Distinct())
            {
                // The last non-path level of a tier is the one whose milestones fill its slots. A
                // tier with no such level is skipped and its slots stay untouched.
                var finalLevel = map.Levels.LastOrDefault(l => l.TierId == tierId && !l.IsPathPhase);
                if (finalLevel == null)
                {
                    continue;
                }

                var components = component.GetRewardsComponents(tierId);
                // Zip pairs slots with milestones in order and stops at the shorter one, so 3
                // slots and 2 milestones leave the third slot unset. AddRange enumerates the lazy
                // Zip, so each setup starts here and not at WhenAll.
                tasks.AddRange(components.Zip(finalLevel.Milestones,
                    (rewardsComponent, milestone) => _setupRewardsComponentCommand.ExecuteAsync(rewardsComponent, milestone.Rewards, token)));
            }

            // WhenAll over an empty list completes at once, so a map with no final levels finishes
            // immediately.
            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// The rewards of the tier's final (boss) level, the ones its final milestone hands out.
        /// </summary>
        private static IReadOnlyList<RewardModel> FinalRewards(CatchAndFireMapModel map, int tierId) =>
            map.Levels.Where(l => l.TierId == tierId && !l.IsPathPhase)
               .SelectMany(l => l.Milestones)
               .SelectMany(m => m.Rewards)
               .ToList();

        /// <summary>
        /// Every view in this class is loaded through this call with DownloadSettings.Default.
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
            // Callers pass only results that completed, so Result holds a view to dispose when the
            // token has fired.
            if (!token.IsCancellationRequested)
            {
                return result;
            }

            result.Result.Dispose();
            return new OperationResult<TView>();
        }

        /// <summary>
        /// The piece just loaded is disposed first, and only if its load completed (callers pass
        /// DisposeIfCompleted), then the root view. A null disposePart means there is no extra
        /// piece.
        /// </summary>
        private static OperationResult<TView> Cancel<TView>(TView view, System.Action disposePart) where TView : IContentView
        {
            disposePart?.Invoke();
            view.Dispose();
            return new OperationResult<TView>();
        }
    }
}
