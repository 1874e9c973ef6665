/*
 * Builds the themed scratch-card views. Each public method resolves one or more resource paths for
 * a theme id through the paths resolver, creates the views with the create-resource command, fills
 * them with model data and returns them inside an OperationResult. Views made of several parts,
 * such as the main popup, sub-games and the sub-game summary, are requested together through
 * TransactionsFacade.CreateAllOrDisposeAsync and unpacked from its tuple or array result. Some
 * methods first load the theme's ScratchCardsConfig to pass its timing values to the views. The
 * progress-map views are finished by a milestones builder obtained from the injected factory
 * delegate. After awaits the methods check the result's state, and where a later step is
 * cancelled, a view created by an earlier step is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.ResourceConfig;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.ScratchCards.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.ScratchCards.Infrastructure
{
    internal class ScratchCardsViewsFactory : IScratchCardsViewsFactory
    {
        private readonly IScratchCardsPathsResolver _pathsResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        /// <summary>
        /// CreateMainPopupAsync, CreateProgressMapPopupAsync and CreateMilestonesAsync each call
        /// this once, passing a progress-map component, and chain their own settings onto the
        /// returned builder before BuildAsync.
        /// </summary>
        private readonly Func<IProgressMapComponent, IProgressMapMilestonesBuilder> _progressMapComponentBuilderFactory;

        public ScratchCardsViewsFactory(
            IScratchCardsPathsResolver pathsResolver,
            ICreateResourceCommand createResourceCommand,
            IResourceConfigLoader resourceConfigLoader,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            Func<IProgressMapComponent, IProgressMapMilestonesBuilder> progressMapComponentBuilderFactory
            )
        {
            _pathsResolver = pathsResolver;
            _createResourceCommand = createResourceCommand;
            _resourceConfigLoader = resourceConfigLoader;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _progressMapComponentBuilderFactory = progressMapComponentBuilderFactory;
        }

        /// <summary>
        /// Creates the main popup and its not-enough-points tooltip as one pair, applies the
        /// config's progress duration and milestone step delay, attaches the tooltip, then builds
        /// the dashboard milestones on the view's progress-map component.
        /// </summary>
        public async Task<OperationResult<IScratchCardsMainView>> CreateMainPopupAsync(
            int themeId, 
            ProgressMapModel milestoneProgress, 
            IViewContext viewContext, 
            CancellationToken token)
        {
            ScratchCardsConfig config = await GetMainConfigAsync(themeId, token);
            // GetMainConfigAsync returns a bare config rather than an OperationResult, so
            // cancellation is read from the token itself; no view exists yet at this point, so
            // nothing is disposed.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IScratchCardsMainView>();
            }

            // Main view and tooltip are requested through one CreateAllOrDisposeAsync call and are
            // unpacked together from its tuple result below.
            OperationResult<(IScratchCardsMainView, IScratchCardsNotEnoughPointsToolTip)> createSwitcherPopupOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _createResourceCommand.ExecuteAsync<IScratchCardsMainView>(_pathsResolver.GetMainPopupPath(themeId), DownloadSettings.Default, viewContext, token),
                    () => _createResourceCommand.ExecuteAsync<IScratchCardsNotEnoughPointsToolTip>(_pathsResolver.GetNotEnoughPointsToolTipPath(themeId), DownloadSettings.Default, viewContext, token),
                    token);

            if (createSwitcherPopupOperation.IsCancelled)
            {
                return new OperationResult<IScratchCardsMainView>();
            }

            (IScratchCardsMainView mainView, IScratchCardsNotEnoughPointsToolTip notEnoughPointsToolTip) = createSwitcherPopupOperation.Result;
            // Timing values come from the config loaded above, which GetMainConfigAsync requests
            // with ScratchCardsConfig.Default as its default value.
            mainView.ConfigureView(config.ProgressDurationMs, config.MilestoneStepDelayMs);
            mainView.SetNotEnoughPointsToolTip(notEnoughPointsToolTip);

            // Dashboard variant of the map: dashboard item and progress paths, a
            // milestone-complete animation path, size from Max and position from Value, e.g. Max
            // 10 and Value 4 give a map of size 10 at progress 4. Unlike the progress-map popup,
            // it sets no grand-prize path, milestone rewards or index numbers.
            IOperationResult createMilestonesOperation = await _progressMapComponentBuilderFactory(mainView.ProgressMapComponent)
                .SetMilestonesItemsWithResourcePaths(milestoneProgress.Milestones, _pathsResolver.GetMilestoneItemDashboardViewPath(themeId), _pathsResolver.GetMilestoneProgressDashboardViewPath(themeId))
                .SetMilestoneCompleteAnimationResourcePath(_pathsResolver.GetMilestoneProgressDashboardAnimationViewPath(themeId))
                .SetMapSize(milestoneProgress.Max)
                .SetMapProgress(milestoneProgress.Value)
                .SetStylizedMilestones()
                .BuildAsync(token);

            // The milestones are built on a view that already exists, so a cancelled build
            // disposes the main view before a result without a view is returned; only cancellation
            // is checked here.
            if (createMilestonesOperation.IsCancelled)
            {
                mainView.Dispose();
                return new OperationResult<IScratchCardsMainView>();
            }

            return new OperationResult<IScratchCardsMainView>(mainView);
        }
        
        /// <summary>
        /// Creates the progress map popup without a view context, then builds its milestones with
        /// reward display, index numbers and a separate grand-prize item.
        /// </summary>
        public async Task<OperationResult<IScratchCardsProgressMapPopup>> CreateProgressMapPopupAsync(
            int themeId, 
            ProgressMapModel milestoneProgress,
            CancellationToken token)
        {
            OperationResult<IScratchCardsProgressMapPopup> createPopupOperation = await _createResourceCommand
                .ExecuteAsync<IScratchCardsProgressMapPopup>(_pathsResolver.GetProgressMapPopupPath(themeId), DownloadSettings.Default, token);

            if (createPopupOperation.IsCancelled)
            {
                return new OperationResult<IScratchCardsProgressMapPopup>();
            }
            
            IScratchCardsProgressMapPopup mapPopup = createPopupOperation.Result;
            
            // GetMilestoneItemViewPath is called with false for the ordinary milestones and with
            // true for the grand-prize item, so both paths are resolved from the same theme.
            IOperationResult createMilestonesOperation = await _progressMapComponentBuilderFactory(mapPopup.ProgressMapComponent)
                .SetMapSize(milestoneProgress.Max)
                .SetMapProgress(milestoneProgress.Value)
                .SetMilestonesItemsWithResourcePaths(milestoneProgress.Milestones, _pathsResolver.GetMilestoneItemViewPath(themeId, false), _pathsResolver.GetMilestoneProgressViewPath(themeId))
                .SetGrandPrizeItemResourcePath(_pathsResolver.GetMilestoneItemViewPath(themeId, true))
                .SetShowMilestonesRewards()
                .SetStylizedMilestones()
                .SetIndexNumber()
                .BuildAsync(token);

            // As in the main popup, a cancelled milestone build disposes the popup that was
            // already created before a result without a view is returned.
            if (createMilestonesOperation.IsCancelled)
            {
                mapPopup.Dispose();
                return new OperationResult<IScratchCardsProgressMapPopup>();
            }

            return new OperationResult<IScratchCardsProgressMapPopup>(mapPopup);
        }

        /// <summary>
        /// Creates the mini-game view of the requested type for a theme and index, together with
        /// the theme's sounds view, and configures the game with the config's reveal delay.
        /// </summary>
        public async Task<OperationResult<T>> CreateSubGameAsync<T>(
            int themeId, 
            int index,
            IViewContext viewContext, 
            CancellationToken token) where T : IScratchCardsSubGameView
        {
            // The config is loaded first so its reveal delay is ready once the views exist; a
            // cancellation here returns before any view is created.
            ScratchCardsConfig config = await GetMainConfigAsync(themeId, token);
            if (token.IsCancellationRequested)
            {
                return new OperationResult<T>();
            }
            
            // The game view and sounds view are requested as one pair; T is the sub-game interface
            // the caller expects from the resource at GetMiniGameViewPath(themeId, index).
            OperationResult<(T, IScratchCardsSoundsView)> createResult = 
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _createResourceCommand.ExecuteAsync<T>(_pathsResolver.GetMiniGameViewPath(themeId, index), DownloadSettings.Default, viewContext, token),
                    () => _createResourceCommand.ExecuteAsync<IScratchCardsSoundsView>(_pathsResolver.GetSoundsViewPath(themeId), DownloadSettings.Default, viewContext, token),
                    token);
            
            if (createResult.IsCancelled)
            {
                return new OperationResult<T>();
            }
            
            (T subGameView, IScratchCardsSoundsView soundsView) = createResult.Result;
            subGameView.ConfigureView(config.RevealDelayMs);
            // The sounds view is handed to the game view, and only the game view is returned to
            // the caller.
            subGameView.SetSoundsView(soundsView);

            return new OperationResult<T>(subGameView);
        }

        /// <summary>
        /// Loot table and reward container are single resources created without setup; the
        /// command's OperationResult is returned as it was produced.
        /// </summary>
        public Task<OperationResult<IScratchCardsLootTableView>> CreateLootTableAsync(int themeId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IScratchCardsLootTableView>(_pathsResolver.GetLootTablePath(themeId), DownloadSettings.Default, token);
        }

        public Task<OperationResult<IScratchCardsLootTableRewardContainerView>> CreateRewardContainerAsync(int themeId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IScratchCardsLootTableRewardContainerView>(_pathsResolver.GetLootTableRewardContainerPath(themeId), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Creates one scratch tile's reward view; item tiles also get a view built from the card
        /// entity's own reward, before SetData receives the entity and card number.
        /// </summary>
        public async Task<OperationResult<IScratchCardsTileRewardView>> CreateTileRewardAsync(int themeId, 
            ScratchCardsCardEntityModel cardEntityModel, int cardNumber, CancellationToken token)
        {
            OperationResult<IScratchCardsTileRewardView> tileRewardResult =
                await _createResourceCommand.ExecuteAsync<IScratchCardsTileRewardView>(_pathsResolver.GetScratchTileRewardPath(themeId), DownloadSettings.Default, token);

            // The view is filled only when the creation completed; in any other state the original
            // result is returned unchanged, so the caller sees the same status.
            if (tileRewardResult.IsCompleted)
            {
                IScratchCardsTileRewardView tileRewardView = tileRewardResult.Result;
                if (cardEntityModel.Type == ScratchCardsTileType.Item)
                {
                    tileRewardView.AddItemView(_rewardViewFactory.Create(cardEntityModel.Reward));
                }

                tileRewardView.SetData(cardEntityModel, cardNumber);
            }

            return tileRewardResult;
        }

        public Task<OperationResult<IScratchCardsInfoView>> CreateInfoPopupAsync(int themeId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IScratchCardsInfoView>(_pathsResolver.GetInfoPath(themeId), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Creates the win view for one summary item, builds one reward view per entity of the
        /// item, and sets them as items or as rewards depending on the win type.
        /// </summary>
        public async Task<OperationResult<IScratchCardsWinView>> CreateWinViewAsync(
            int themeId, 
            ScratchCardsSummaryItemModel model, 
            int cardNumber, 
            CancellationToken token)
        {
            OperationResult<IScratchCardsWinView> createWinViewOperation = await _createResourceCommand
                .ExecuteAsync<IScratchCardsWinView>(_pathsResolver.GetWinViewPath(themeId), DownloadSettings.Default, token);

            if (createWinViewOperation.IsCancelled)
            {
                return new OperationResult<IScratchCardsWinView>();
            }

            IScratchCardsWinView winView = createWinViewOperation.Result;
            // Uses the large reward layout (isSmall false) and the item's ViewReward, which each
            // item entity displays.
            OperationResult<IScratchCardsSubGameRewardView[]> winRewardsOperation =
                await CreateRewardsListAsync(themeId, model.Entities, cardNumber, false, model.ViewReward, token);

            // The win view already exists when the reward list is cancelled, so it is disposed
            // before a result without a view is returned.
            if (winRewardsOperation.IsCancelled)
            {
                winView.Dispose();
                return new OperationResult<IScratchCardsWinView>();
            }

            // Only ItemWin uses SetItemsViews; every other win type, SuperItemBigWin included,
            // goes through SetRewardsViews.
            if (model.WinType == ScratchCardsWinType.ItemWin)
            {
                winView.SetItemsViews(winRewardsOperation.Result);
            }
            else
            {
                winView.SetRewardsViews(winRewardsOperation.Result);
            }

            // The original creation result is returned; it carries the same winView instance that
            // was just filled.
            return createWinViewOperation;
        }

        /// <summary>
        /// Builds one sub-game reward view per entity and combines them through
        /// CreateAllOrDisposeAsync into one array result. The same reward model is passed for every
        /// entity, so all item entities show that one reward; e.g. three entities give three
        /// creation functions.
        /// </summary>
        public Task<OperationResult<IScratchCardsSubGameRewardView[]>> CreateRewardsListAsync(int themeId, 
            IReadOnlyList<ScratchCardsCardEntityModel> entities, int cardNumber, bool isSmall, RewardModel reward, CancellationToken token)
        {
            // When the Select is enumerated, each entity starts a CreateSubGameRewardAsync call;
            // WrapTasksWithFunc puts those tasks into the function form the facade takes.
            Func<Task<OperationResult<IScratchCardsSubGameRewardView>>>[] createRewardsFunctions = 
                TransactionFacadeHelper.WrapTasksWithFunc(entities.Select(entity => CreateSubGameRewardAsync(themeId, isSmall, entity, cardNumber, reward, token)));
            
            return TransactionsFacade.CreateAllOrDisposeAsync(token, createRewardsFunctions);
        }

        /// <summary>
        /// Creates the sub-game summary. Credit-paying ordinal wins from OrdinalWinItems become
        /// summary rows with a combined total, and entries of Outcome that are not credit-paying
        /// ordinal wins become additional items.
        /// </summary>
        public async Task<OperationResult<IScratchCardsSubGameSummaryView>> CreateSubGameSummaryViewAsync(int themeId, 
            ScratchCardsSpendModel model, 
            int selectedCardNumber, 
            CancellationToken token)
        {
            // Keeps entries whose first current reward is Credits and sorts them by Amount
            // ascending, e.g. 300, 100, 200 become 100, 200, 300; each entry needs at least one
            // current reward for the [0] index.
            List<ScratchCardsSummaryItemModel> ordinalRewards = model.OrdinalWinItems
                .Where(reward => reward.CurrentRewards[0].Type == RewardType.Credits).OrderBy(s => s.Amount).ToList();
                
            // The condition reduces to "not ordinal, or first reward not Credits", the complement
            // of the credit-ordinal filter above, applied to Outcome; CurrentRewards[0] is read
            // only for ordinal entries.
            List<ScratchCardsSummaryItemModel> additionalRewards = model.Outcome.Where((itemModel) => !itemModel.IsOrdinalWin || (itemModel.IsOrdinalWin && 
                                                                                                                                 itemModel.CurrentRewards[0].Type != RewardType.Credits)).ToList();
            // Additional items switch to the small layout whenever at least one credit row exists,
            // e.g. one credit win plus two gem wins give isSmall true.
            bool isSmall = ordinalRewards.Count != 0;
            // The summary view, the summary rows and the additional items are requested together;
            // the three parts are read from the tuple below once the combined operation is not
            // cancelled.
            IOperationResult<(IScratchCardsSubGameSummaryView, ViewsSet<IScratchCardsSubGameSummaryItemView>, ViewsSet<IScratchCardsSubGameSummaryAdditionalItemView>)> createSubGameSummaryViewResult
                = await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => _createResourceCommand.ExecuteAsync<IScratchCardsSubGameSummaryView>(_pathsResolver.GetSubGameSummaryViewPath(themeId), DownloadSettings.Default, token),
                    () => CreateSummaryRewardsAsync(themeId, ordinalRewards, selectedCardNumber, token),
                    () => CreateAdditionalRewardsListAsync(themeId, additionalRewards, isSmall, model.CardIndex, token),
                    token);
            
            if (createSubGameSummaryViewResult.IsCancelled)
            {
                return new OperationResult<IScratchCardsSubGameSummaryView>();
            }
            
            IScratchCardsSubGameSummaryView subGameSummaryView = createSubGameSummaryViewResult.Result.Item1;
            IReadOnlyList<IScratchCardsSubGameSummaryItemView> summaryItems = createSubGameSummaryViewResult.Result.Item2.Views;
            IReadOnlyList<IScratchCardsSubGameSummaryAdditionalItemView> additionalItems = createSubGameSummaryViewResult.Result.Item3.Views;
                
            // The total passed to the view is the sum of each row's first current reward, e.g. 100
            // + 250 = 350, converted by ToCommaSeparatedString; with no credit rows the sum is 0.
            subGameSummaryView.SetRewards(summaryItems, ordinalRewards.Sum(s => s.CurrentRewards[0].Amount).ToCommaSeparatedString(), additionalItems);
            return new OperationResult<IScratchCardsSubGameSummaryView>(subGameSummaryView);
        }

        /// <summary>
        /// Creates one reward view in the large or small layout according to isSmall, gives it the
        /// card number and the entity's type tag, and adds a view of the passed reward for item
        /// entities.
        /// </summary>
        private async Task<OperationResult<IScratchCardsSubGameRewardView>> CreateSubGameRewardAsync(
            int themeId, 
            bool isSmall,
            ScratchCardsCardEntityModel entity,
            int cardNumber,
            RewardModel reward,
            CancellationToken token)
        {
            OperationResult<IScratchCardsSubGameRewardView> rewardOperation = 
                await _createResourceCommand.ExecuteAsync<IScratchCardsSubGameRewardView>(_pathsResolver.GetSubGameRewardPath(themeId, isSmall), DownloadSettings.Default, token);

            // Setup happens only on a completed creation; any other result is returned as it came.
            if (rewardOperation.IsCompleted)
            {
                IScratchCardsSubGameRewardView rewardView = rewardOperation.Result;
                rewardView.SetData(cardNumber, entity.TypeTag);
                
                if (entity.Type == ScratchCardsTileType.Item)
                {
                    rewardView.AddItemView(_rewardViewFactory.Create(reward));
                }
            }
            
            return rewardOperation;
        }

        /// <summary>
        /// Creates one summary row per credit win. All row views are created first in one batch;
        /// then each row's small reward views are built in turn and set on the row along with its
        /// credit reward view, entity count and amount.
        /// </summary>
        private async Task<OperationResult<ViewsSet<IScratchCardsSubGameSummaryItemView>>> CreateSummaryRewardsAsync(
            int themeId, 
            IReadOnlyList<ScratchCardsSummaryItemModel> ordinalItems,
            int selectedCardNumber, 
            CancellationToken token)
        {
            OperationResult<IScratchCardsSubGameSummaryItemView[]> createItemViewsOperation =
                await CreateViewsListAsync<IScratchCardsSubGameSummaryItemView>(_pathsResolver.GetSubGameSummaryItemViewPath(themeId), ordinalItems.Count, token);

            if (createItemViewsOperation.IsCancelled)
            {
                return new OperationResult<ViewsSet<IScratchCardsSubGameSummaryItemView>>();
            }

            IScratchCardsSubGameSummaryItemView[] itemViews = createItemViewsOperation.Result;
            
            for (int itemIndex = 0; itemIndex < ordinalItems.Count; itemIndex++)
            {
                ScratchCardsSummaryItemModel listItem = ordinalItems[itemIndex];
                // Rows are filled one after another, each awaiting its own reward list; passing
                // true selects the small reward layout inside the row.
                OperationResult<IScratchCardsSubGameRewardView[]> winRewardsOperation =
                    await CreateRewardsListAsync(themeId, listItem.Entities, selectedCardNumber, true, listItem.ViewReward, token);
                // A cancellation midway disposes every row view, including rows already filled, so
                // no partly filled set is returned.
                if (winRewardsOperation.IsCancelled)
                {
                    itemViews.ForEach(i => i.Dispose());
                    return new OperationResult<ViewsSet<IScratchCardsSubGameSummaryItemView>>();
                }

                IContentView rewardView = _rewardViewFactory.Create(ordinalItems[itemIndex].CurrentRewards[0]);
                IScratchCardsSubGameSummaryItemView itemViewSummary = itemViews[itemIndex];
                itemViewSummary.SetRewards(winRewardsOperation.Result, rewardView);
                // The row's state comes from the number of entities in the win, e.g. three
                // entities give SetState(3).
                itemViewSummary.SetState(listItem.Entities.Count);
                itemViewSummary.SetRewardsAmount(listItem.CurrentRewards[0].Amount.ToCommaSeparatedString());

                // Only SuperItemBigWin rows are marked as a big win, using the selected card
                // number.
                if (listItem.WinType == ScratchCardsWinType.SuperItemBigWin)
                {
                    itemViewSummary.SetBigWin(selectedCardNumber);
                }
            }
            
            // The filled array is wrapped in a ViewsSet so it can be one part of the summary
            // tuple.
            return new OperationResult<ViewsSet<IScratchCardsSubGameSummaryItemView>>(new ViewsSet<IScratchCardsSubGameSummaryItemView>(createItemViewsOperation.Result));
        }
        
        /// <summary>
        /// Creates one additional-item view per entry, sets each one up by the type of the entry's
        /// first entity, and decides which ones call ShowPlus.
        /// </summary>
        private async Task<OperationResult<ViewsSet<IScratchCardsSubGameSummaryAdditionalItemView>>> CreateAdditionalRewardsListAsync(
            int themeId, 
            IReadOnlyList<ScratchCardsSummaryItemModel> additionalRewards, bool isSmall, int cardIndex,
            CancellationToken token)
        {
            // The view path depends on isSmall, so the additional items use the small layout
            // whenever credit rows share the summary.
            OperationResult<IScratchCardsSubGameSummaryAdditionalItemView[]> createAdditionalViewsOperation =
                await CreateViewsListAsync<IScratchCardsSubGameSummaryAdditionalItemView>(_pathsResolver.GetSubGameAdditionalRewardsViewPath(themeId, isSmall), additionalRewards.Count, token);

            if (createAdditionalViewsOperation.IsCancelled)
            {
                return new OperationResult<ViewsSet<IScratchCardsSubGameSummaryAdditionalItemView>>();
            }
            
            IScratchCardsSubGameSummaryAdditionalItemView[] additionalRewardViews = createAdditionalViewsOperation.Result;

            // The loop runs over the created views, whose count was requested as
            // additionalRewards.Count, so both index the same entries; each entry needs at least
            // one entity.
            for (int i = 0; i < additionalRewardViews.Length; i++)
            {
                
                // Only the first entity decides the presentation: Gem also shows its amount,
                // Progressive sets only the type, and any other type is shown as an Item with a
                // loot view and a long description of ViewReward.
                switch (additionalRewards[i].Entities[0].Type)
                {
                    case ScratchCardsTileType.Gem:
                        additionalRewardViews[i].SetType(ScratchCardsTileType.Gem, cardIndex);
                        additionalRewardViews[i].SetGemsAmount(additionalRewards[i].CurrentRewards[0].Amount.ToCommaSeparatedString());
                        break;
                    
                    case ScratchCardsTileType.Progressive:
                        additionalRewardViews[i].SetType(ScratchCardsTileType.Progressive, cardIndex);
                        break;
                    
                    default:
                        additionalRewardViews[i].SetType(ScratchCardsTileType.Item, cardIndex);
                        additionalRewardViews[i].SetUpItemsLootView(_rewardViewFactory.Create(additionalRewards[i].ViewReward));
                        additionalRewardViews[i].SetItemAmount(_rewardDescriptionTextCreator.CreateSimple(additionalRewards[i].ViewReward, TextModes.Long));
                        break;
                }

                // The condition reduces to isSmall or i != 0. In the large layout the first item
                // gets no plus and later ones do, e.g. three items give none, plus, plus; in the
                // small layout every item gets a plus.
                if (i != 0 && !isSmall || 
                    isSmall)
                {
                    additionalRewardViews[i].ShowPlus();
                }
            }
            
            return new OperationResult<ViewsSet<IScratchCardsSubGameSummaryAdditionalItemView>>(new ViewsSet<IScratchCardsSubGameSummaryAdditionalItemView>(createAdditionalViewsOperation.Result));
        }

        public Task<OperationResult<IScratchCardsRoundPrizePopup>> CreateRoundPrizePopupAsync(int themeId, IReadOnlyList<RewardModel> rewardsModel, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IScratchCardsRoundPrizePopup>(
                _pathsResolver.GetRoundPrizePopupPath(themeId), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Builds dashboard milestones on a component the caller already holds. It sets map size
        /// and SetUpdateMilestones but no progress value or animation path, and returns the build
        /// result directly without disposing anything.
        /// </summary>
        public Task<IOperationResult> CreateMilestonesAsync(
            int themeId, 
            IProgressMapComponent progressMapComponent,
            ProgressMapModel milestoneProgress,
            CancellationToken token)
        {
            return _progressMapComponentBuilderFactory(progressMapComponent)
                .SetMilestonesItemsWithResourcePaths(milestoneProgress.Milestones, _pathsResolver.GetMilestoneItemDashboardViewPath(themeId), _pathsResolver.GetMilestoneProgressDashboardViewPath(themeId))
                .SetMapSize(milestoneProgress.Max)
                .SetUpdateMilestones()
                .SetStylizedMilestones()
                .BuildAsync(token);
        }

        /// <summary>
        /// Loads the theme's ScratchCardsConfig from its config path, passing
        /// ScratchCardsConfig.Default as the default value; CreateMainPopupAsync and
        /// CreateSubGameAsync both start with this call.
        /// </summary>
        public Task<ScratchCardsConfig> GetMainConfigAsync(int themeId, CancellationToken token)
        {
            return _resourceConfigLoader.GetConfigOrDefaultAsync(_pathsResolver.GetConfigPath(themeId), ScratchCardsConfig.Default, token);
        }

        /// <summary>
        /// Requests count creations of the same resource path and combines them through
        /// CreateAllOrDisposeAsync into one array result; a count of 0 gives an empty task list.
        /// </summary>
        private Task<OperationResult<T[]>> CreateViewsListAsync<T>(string path, int count, CancellationToken token) where T: IContentView
        {
            List<Task<OperationResult<T>>> createRewardTasks = new List<Task<OperationResult<T>>>(count);
            for (int i = 0; i < count; i++ )
            {
                // Each ExecuteAsync call is made here in the loop, before WrapTasksWithFunc wraps
                // the returned tasks.
                createRewardTasks.Add(_createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token));
            }

            Func<Task<OperationResult<T>>>[] createFunctions = TransactionFacadeHelper.WrapTasksWithFunc(createRewardTasks);
            return TransactionsFacade.CreateAllOrDisposeAsync(token, createFunctions);
        }
    }
}
