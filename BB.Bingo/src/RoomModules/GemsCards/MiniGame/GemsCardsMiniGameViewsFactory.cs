/*
 * Builds the gems mini game views from resources loaded through the create resource command at
 * paths given by the path resolver. Card data comes from the shared info provider's mini game
 * model, read through GetCard. Every async builder starts its loads, then checks for cancellation,
 * and disposes whatever it had already built before returning an empty OperationResult. The loot
 * table, summary and win views share CreateRewardViewsAsync for their reward rows and
 * AddChestViewsAsync for chest placeholders. The tiles view creates its chest views itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    /// <summary>
    /// Builds the mini game's parts from the cards the info provider holds: card numbers start at
    /// 1 and follow the order of the model's cards. Each tile shows a reward view in the state of
    /// its type tag; a chest shows the card's chest reward.
    /// </summary>
    internal class GemsCardsMiniGameViewsFactory : IGemsCardsMiniGameViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGemsCardsPathResolver _pathResolver;
        private readonly IGemsCardsInfoProvider _infoProvider;
        private readonly IRewardViewFactory _rewardViewFactory;
        /// <summary>
        /// Arguments, in order: the purchase button, the card's maximum credit win, whether the
        /// card has a chest reward, and the card number.
        /// </summary>
        private readonly Func<AbstractButtonNode, long, bool, int, IGemsCardComponent> _createCardComponentFunc;

        public GemsCardsMiniGameViewsFactory(ICreateResourceCommand createResourceCommand,
            IGemsCardsPathResolver pathResolver,
            IGemsCardsInfoProvider infoProvider,
            IRewardViewFactory rewardViewFactory,
            Func<AbstractButtonNode, long, bool, int, IGemsCardComponent> createCardComponentFunc)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;
            _rewardViewFactory = rewardViewFactory;
            _createCardComponentFunc = createCardComponentFunc;
        }

        /// <summary>
        /// Each card's badge shows the most credits it can win and whether a chest can be won.
        /// </summary>
        public IReadOnlyList<IGemsCardComponent> CreateCardComponents(IGemsCardsMiniGameView view)
        {
            // Button i becomes card i + 1, so the view must not have more purchase buttons than
            // the model has cards.
            return view.PurchaseButtons.Select((button, i) =>
            {
                var card = GetCard(i + 1);
                // A card with no credits entry leaves maxCredits at 0, the default for long.
                card.MaxWinByRewardTypes.TryGetValue(RewardType.Credits, out var maxCredits);
                return _createCardComponentFunc(button, maxCredits, card.ChestReward != null, i + 1);
            }).ToList();
        }

        public IGemAmountComponent CreateGemAmountComponent(IGemsCardsMiniGameView view)
        {
            // The balance is read once, when the component is created.
            return new GemAmountComponent(view.GemsAmountNode, _infoProvider.Balance);
        }

        /// <summary>
        /// Gem and chest rows fill the table's own gem and chest blocks; three-super rows go to the
        /// super items layout and every other row to the top layout.
        /// </summary>
        public async Task<OperationResult<IGemsCardsLootTableView>> CreateLootTableViewAsync(int cardNumber, CancellationToken cancellationToken)
        {
            var card = GetCard(cardNumber);
            var tableResult = await CreateAsync<IGemsCardsLootTableView>(_pathResolver.ResolveLootTablePath(), cancellationToken);
            if (tableResult.IsCancelled)
            {
                return tableResult;
            }

            var table = tableResult.Result;
            // Only each row's payout is used. Rows are handled one at a time and awaited in order,
            // so the layouts fill in the loot table's row order.
            foreach (var payout in card.LootTable.Select(row => row.Payout))
            {
                // The payout is wrapped only to classify it through IsGemWin, IsChestWin and
                // IsBigWin.
                var entities = new MinigameSummaryItemModel(payout.Entities, payout.CurrentReward, payout.OldReward);
                if (entities.IsGemWin)
                {
                    table.SetupGemsContainer(payout.Entities.Count);
                    // A promo payout shows both its current and its old amount. Otherwise only the
                    // current amount is shown.
                    if (payout.IsPromoActive)
                        table.SetupPromoGemsRewards(payout.CurrentReward.Amount, payout.OldReward.Amount);
                    else
                        table.SetupGemsRewards(payout.CurrentReward.Amount);
                    continue;
                }

                if (entities.IsChestWin)
                {
                    table.SetupChests(payout.Entities.Count);
                    continue;
                }

                // Both loads finish before cancellation is checked. On cancel the partly filled
                // table is disposed and a new, empty result is returned instead of it.
                var containerResult = await CreateAsync<IGemsCardsLootTableRewardContainerView>(_pathResolver.ResolveLootTableRewardsContainerPath(), cancellationToken);
                var rewardsResult = await CreateRewardViewsAsync(cardNumber, payout.Entities, true, cancellationToken);
                if (containerResult.IsCancelled || rewardsResult.IsCancelled)
                {
                    table.Dispose();
                    return new OperationResult<IGemsCardsLootTableView>();
                }

                var container = containerResult.Result;
                container.SetRewardViews(rewardsResult.Result);
                if (payout.IsPromoActive)
                    container.SetRewardPromoAmount(payout.CurrentReward.Amount, payout.OldReward.Amount);
                else
                    container.SetRewardAmount(payout.CurrentReward.Amount);

                if (entities.IsBigWin)
                {
                    // The card number is passed so the big win container can show that card's big
                    // win.
                    container.SetBigWin(cardNumber);
                    table.AddToSuperItemsLayout(container);
                }
                else
                {
                    table.AddToTopLayout(container);
                }
            }

            // Chests are added after all rows. A card with no chest reward leaves the placeholders
            // empty.
            await AddChestViewsAsync(table.ChestPlaceholders, card.ChestReward, cancellationToken);
            return tableResult;
        }

        public async Task<OperationResult<IGemsCardsTilesView>> CreateTilesViewAsync(int cardNumber, MinigamePurchaseCardResultModel purchaseResult, CancellationToken cancellationToken)
        {
            // Both loads run before the check. DisposeCompleted then frees whichever of the two
            // did finish.
            var tilesResult = await CreateAsync<IGemsCardsTilesView>(_pathResolver.ResolveTilesViewPath(), cancellationToken);
            var rewardsResult = await CreateRewardViewsAsync(cardNumber, purchaseResult.CardTiles, false, cancellationToken);
            if (tilesResult.IsCancelled || rewardsResult.IsCancelled)
            {
                DisposeCompleted(tilesResult, rewardsResult);
                return new OperationResult<IGemsCardsTilesView>();
            }

            // A chest tile shows the chest the card's outcome holds.
            var chestTiles = rewardsResult.Result.Where((_, i) => purchaseResult.CardTiles[i].Type == MinigameTileType.Chest).ToArray();
            // The Where in the line above pairs reward view i with CardTiles[i], which holds
            // because CreateRewardViewsAsync makes one view per tile in order. Without a chest
            // model, chest tiles keep just their reward view.
            if (purchaseResult.ChestModel != null)
            {
                foreach (var chestTile in chestTiles)
                {
                    // Each chest tile gets its own chest view. A failed or cancelled creation
                    // leaves that tile without one, and the tiles view is still returned.
                    var chestView = await _rewardViewFactory.CreateAsync(purchaseResult.ChestModel, cancellationToken);
                    if (chestView.IsCompleted)
                        chestTile.AddChestView(chestView.Result);
                }
            }

            var tiles = tilesResult.Result;
            tiles.SetCardNumber(cardNumber);
            tiles.SetRewards(rewardsResult.Result);
            return tilesResult;
        }

        /// <summary>
        /// The small win rows are the outcomes that are neither all gems nor all chests; the gems
        /// and the chests won show in their own blocks.
        /// </summary>
        public async Task<OperationResult<IGemsCardsMinigameSummaryView>> CreateMinigameSummaryViewAsync(int selectedCardNumber, MinigameSummaryModel summaryModel, CancellationToken cancellationToken)
        {
            var summaryResult = await CreateAsync<IGemsCardsMinigameSummaryView>(_pathResolver.ResolveMinigameSummaryViewPath(), cancellationToken);
            if (summaryResult.IsCancelled)
            {
                return summaryResult;
            }

            var summaryView = summaryResult.Result;
            // The ordinal win items are the small win rows listed in the summary.
            var smallWins = summaryModel.OrdinalWinItems;
            var itemViews = new List<IGemsCardsMinigameSummaryItemView>(smallWins.Count);
            foreach (var item in smallWins)
            {
                var itemResult = await CreateAsync<IGemsCardsMinigameSummaryItemView>(_pathResolver.ResolveMinigameSummaryItemViewPath(), cancellationToken);
                var rewardsResult = await CreateRewardViewsAsync(selectedCardNumber, item.Entities, true, cancellationToken);
                if (itemResult.IsCancelled || rewardsResult.IsCancelled)
                {
                    // On cancel this frees the pair just loaded, every item view built so far and
                    // the summary itself, so nothing loaded is left undisposed.
                    DisposeCompleted(itemResult, rewardsResult);
                    itemViews.ForEach(v => v.Dispose());
                    summaryView.Dispose();
                    return new OperationResult<IGemsCardsMinigameSummaryView>();
                }

                var itemView = itemResult.Result;
                // The item's state follows its entity count.
                itemView.SetState(item.Entities.Count);
                itemView.SetRewardsAmount(item.Amount);
                itemView.SetRewards(rewardsResult.Result);
                if (item.IsBigWin)
                {
                    itemView.SetBigWin(selectedCardNumber);
                }
                itemViews.Add(itemView);
            }

            var chestItems = summaryModel.ChestItems;
            var gemsItems = summaryModel.GemsItems;
            // The small win total is the sum of the rows' amounts: rows of 10 and 25 show 35.
            summaryView.SetSmallWinItems(itemViews, smallWins.Sum(i => i.Amount));
            // Each flag turns on its block only when it has items: small wins, chests, gems.
            summaryView.SetSummaryMod(smallWins.Count > 0, chestItems.Count > 0, gemsItems.Count > 0);
            // Sums to 0 when no gems were won.
            summaryView.SetGemsAmount(gemsItems.Sum(i => i.Amount));
            // Only the first chest item's reward is shown. With no chest items the reward is null
            // and the placeholders stay empty.
            await AddChestViewsAsync(summaryView.ChestPlaceholders, chestItems.FirstOrDefault()?.CurrentReward, cancellationToken);
            return summaryResult;
        }

        public async Task<OperationResult<IGemsWinView>> CreateWinViewAsync(MinigameSummaryItemModel entities, int selectedCardNumber, CancellationToken cancellationToken)
        {
            var winResult = await CreateAsync<IGemsWinView>(_pathResolver.ResolveWinViewPath(), cancellationToken);
            // isSmall is false here and for tiles, giving the larger reward views; the loot table
            // and the summary use the small ones.
            var rewardsResult = await CreateRewardViewsAsync(selectedCardNumber, entities.Entities, false, cancellationToken);
            if (winResult.IsCancelled || rewardsResult.IsCancelled)
            {
                DisposeCompleted(winResult, rewardsResult);
                return new OperationResult<IGemsWinView>();
            }

            winResult.Result.SetRewardsViews(rewardsResult.Result);
            // Chest placeholders are filled only for a chest win, using that outcome's current
            // reward.
            if (entities.IsChestWin)
            {
                await AddChestViewsAsync(winResult.Result.ChestPlaceholders, entities.CurrentReward, cancellationToken);
            }
            return winResult;
        }

        /// <summary>
        /// One reward view per entity, in the state named by its type tag (the super state also
        /// takes the card number).
        /// </summary>
        private async Task<OperationResult<IGemsCardsMinigameRewardView[]>> CreateRewardViewsAsync(int cardNumber,
            IReadOnlyList<MinigameCardEntityModel> entities, bool isSmall, CancellationToken cancellationToken)
        {
            // One path serves every entity, chosen only by size.
            var path = _pathResolver.ResolveMinigameRewardsViewPath(isSmall);
            // ToArray starts every load before any is awaited. The loop below relies on Result[i]
            // being the view for entities[i].
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                entities.Select(_ => CreateAsync<IGemsCardsMinigameRewardView>(path, cancellationToken)).ToArray(), cancellationToken);
            if (result.IsCompleted)
            {
                for (var i = 0; i < entities.Count; i++)
                {
                    // Views are set up only when every load completed. Otherwise the result goes
                    // back as it came.
                    result.Result[i].SetState(cardNumber, entities[i].TypeTag);
                }
            }
            return result;
        }

        /// <summary>
        /// Each chest placeholder shows the chest reward; no reward leaves them empty.
        /// </summary>
        private async Task AddChestViewsAsync(IReadOnlyList<ContainerNode> placeholders, RewardModel chestReward, CancellationToken cancellationToken)
        {
            if (chestReward == null)
            {
                return;
            }

            foreach (var placeholder in placeholders)
            {
                // Placeholders are filled one after another, each with its own view. A failed
                // creation leaves that placeholder empty and moves on.
                var chestView = await _rewardViewFactory.CreateAsync(chestReward, cancellationToken);
                if (chestView.IsCompleted)
                {
                    placeholder.AddWithScaling(chestView.Result, StretchMode.Center);
                }
            }
        }

        private Task<OperationResult<TView>> CreateAsync<TView>(string path, CancellationToken cancellationToken) where TView : IContentView
        {
            // Every view in this factory loads with the default download settings.
            return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.Default, cancellationToken);
        }

        /// <summary>
        /// Disposes only the parts that completed, so a cancelled load has nothing to dispose.
        /// </summary>
        private static void DisposeCompleted<TView>(OperationResult<TView> viewResult, OperationResult<IGemsCardsMinigameRewardView[]> rewardsResult) where TView : IDisposable
        {
            if (viewResult.IsCompleted)
                viewResult.Result.Dispose();
            if (rewardsResult.IsCompleted)
                rewardsResult.Result.ForEach(v => v.Dispose());
        }

        /// <summary>
        /// Same numbering as the mini game: card 1 reads Cards[0] of the model the info provider
        /// holds.
        /// </summary>
        private MiniGameCardModel GetCard(int cardNumber) => _infoProvider.MiniGameModel.Cards[cardNumber - 1];
    }
}
