/*
 * Runs the gems cards mini game on top of BingoMiniGameBase. OnShowingAsync must run first: it
 * builds the card components that both the purchase loop and the scratch step use. PlayGameAsync
 * then waits for a paid pick, sends the purchase through the communication service and, on
 * success, writes the new balance into the shared info provider. The purchase response drives the
 * tiles, each scratch's win check and the final summary. Every wait is tied to StopToken and
 * rechecks IsGameAlive or IsGameDead, so stopping the game ends whichever step is running. The
 * game still adds its hide fade and reports the close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Analytics;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Services;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    /// <summary>
    /// The gems cards mini game: the player picks a card, buys it with gems through the feature's
    /// service, scratches its tiles (each outcome the tiles match plays its win), then sees the
    /// summary. The close button (pick 0) leaves before buying.
    /// </summary>
    internal class GemsCardsMiniGame : BingoMiniGameBase<IGemsCardsMiniGameView, GemsCardsMiniGameModel>
    {
        /// <summary>
        /// Card numbers start at 1, so 0 never names a card. BuyCardAsync returns it for the close
        /// button, for an empty pick and for a game that ended while waiting.
        /// </summary>
        private const int CloseSelectionIndex = 0;

        private readonly IGemsCardsInfoProvider _infoProvider;
        private readonly IGemsCardsCommunicationService _communicationService;
        private readonly IGemsCardsMiniGameViewsFactory _viewsFactory;
        private readonly IGemsCardsPickManagerFactory _pickManagerFactory;
        private readonly IGemsTilesWinningService _winningService;
        private readonly IGemsAnalytics _analytics;

        /// <summary>
        /// Filled by OnShowingAsync. BuyCardAsync and ScratchCardAsync read it, so neither may run
        /// before showing.
        /// </summary>
        private IReadOnlyList<IGemsCardComponent> _cards;

        public GemsCardsMiniGame(ControllerBase controller,
            GemsCardsMiniGameModel model,
            IGemsCardsMiniGameView view,
            IGemsCardsInfoProvider infoProvider,
            IGemsCardsCommunicationService communicationService,
            IGemsCardsMiniGameViewsFactory viewsFactory,
            IGemsCardsPickManagerFactory pickManagerFactory,
            IGemsTilesWinningService winningService,
            IGemsAnalytics analytics,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _infoProvider = infoProvider;
            _communicationService = communicationService;
            _viewsFactory = viewsFactory;
            _pickManagerFactory = pickManagerFactory;
            _winningService = winningService;
            _analytics = analytics;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Gems;

        /// <summary>
        /// Card numbers start at 1 and follow the order of the model's cards.
        /// </summary>
        public override Task OnShowingAsync(CancellationToken token)
        {
            _cards = _viewsFactory.CreateCardComponents(MiniGameView);
            _viewsFactory.CreateGemAmountComponent(MiniGameView);
            foreach (var card in _cards)
            {
                // GetCard maps card number n to Cards[n - 1]. A price with an Old value is shown
                // as a promo with both amounts; otherwise only the current price is shown.
                var price = GetCard(card.CardNumber).Price;
                if (price.Old.HasValue)
                {
                    card.SetCardPromoPrice(price.Current, price.Old.Value);
                }
                else
                {
                    card.SetCardPrice(price.Current);
                }
            }

            for (var i = 0; i < MiniGameView.InfoButtons.Count; i++)
            {
                // A fresh local for each iteration is needed because all lambdas would otherwise
                // capture the same loop variable and see its final value. With it, InfoButtons[0]
                // opens card 1, InfoButtons[1] opens card 2, and so on.
                var cardNumber = i + 1;
                MiniGameView.InfoButtons[i].Clicked += () => ShowLootTableInfo(cardNumber);
            }

            return base.OnShowingAsync(token);
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // The base play step runs to completion before any pick is awaited.
            await base.PlayGameAsync(token);

            var purchase = await BuyCardAsync();
            // The alive check also skips scratching when a purchase succeeds just as the game
            // stops.
            if (purchase.CardNumber != CloseSelectionIndex && IsGameAlive)
            {
                await ScratchCardAsync(purchase.CardNumber, purchase.Response);
            }

            // Runs on every path: close, failed views or finished summary. Each ends with the fade
            // on hide and one closed event.
            MiniGameView.AddFadingOnHide();
            _analytics.SendMinigameClosed();
        }

        /// <summary>
        /// Waits for one pick at a time: a card the balance can't pay shows how many gems are
        /// missing and a refused purchase leaves the cards as they were; either way the player
        /// picks again. Returns card number 0 when the player closes the game.
        /// </summary>
        private async Task<(int CardNumber, Common.Communication.Dtos.PurchaseMinigameCardResponse Response)> BuyCardAsync()
        {
            var pickManager = _pickManagerFactory.CreatePurchasePickManager(MiniGameView, _cards);
            while (IsGameAlive)
            {
                // WaitPicksAsync ends on a pick or when StopToken is cancelled. The loop condition
                // then decides whether to try again.
                await pickManager.WaitPicksAsync(StopToken);
                var pick = pickManager.GetPickedItems().FirstOrDefault();
                if (pick == null || pick.Index == CloseSelectionIndex)
                {
                    return (CloseSelectionIndex, null);
                }

                var card = GetCard(pick.Index);
                // Worked case: a balance of 30 and a price of 50 shows a tooltip for 20 missing
                // gems on that card, and no purchase is sent.
                if (_infoProvider.Balance < card.Price.Current)
                {
                    MiniGameView.ShowNeedMoreGemsTooltip(card.Price.Current - _infoProvider.Balance, pick.Index);
                }
                else
                {
                    var result = await _communicationService.PurchaseMinigameCardAsync(card.CardId, Controller.ViewContext, StopToken);
                    // Only a completed call whose result code equals Success counts. A cancelled
                    // call or any other code falls through to the reset, and the balance stays as
                    // it was.
                    if (result.IsCompleted && result.Result.result == (int)SelectMinigameResultType.Success)
                    {
                        // The balance is taken from the server's response rather than computed as
                        // balance minus price, so the shared provider holds the server's figure.
                        _infoProvider.Balance = result.Result.balance;
                        return (pick.Index, result.Result);
                    }
                }

                // The pick manager disabled every item once the pick was made; all come back.
                pickManager.Reset();
                pickManager.GetUnpickedItems().ForEach(item => item.Button.Disabled = false);
            }

            // Reached only when the loop ends because the game is no longer alive, which the
            // caller treats the same as closing.
            return (CloseSelectionIndex, null);
        }

        /// <summary>
        /// The bought card takes its tiles and loot table while the others are disabled; every
        /// tile scratched goes to the winning service, and the summary closes the game.
        /// </summary>
        private async Task ScratchCardAsync(int cardNumber, Common.Communication.Dtos.PurchaseMinigameCardResponse response)
        {
            // Converted once: the same model feeds the tiles view and every scratch's winning
            // check.
            var purchaseModel = response.ToMiniGamePurchaseCardResultModel();
            var tilesResult = await _viewsFactory.CreateTilesViewAsync(cardNumber, purchaseModel, StopToken);
            // A cancelled tiles view returns early. The other cards stay enabled and PlayGameAsync
            // still finishes its close steps.
            if (tilesResult.IsCancelled)
            {
                return;
            }

            var tilesView = tilesResult.Result;
            // The bought card number must match one component's CardNumber. First would throw if
            // it did not.
            var selectedCard = _cards.First(c => c.CardNumber == cardNumber);
            _cards.Where(c => c != selectedCard).ForEach(c => c.Disable());
            selectedCard.SetupScratch(tilesView);

            // The loot table is optional here: a failed or cancelled load only leaves it out, and
            // the scratch still goes ahead.
            var lootTableResult = await _viewsFactory.CreateLootTableViewAsync(cardNumber, StopToken);
            if (lootTableResult.IsCompleted)
            {
                MiniGameView.AddLootTable(lootTableResult.Result);
                lootTableResult.Result.OpenRound();
            }

            await MiniGameView.ToPlayStateAsync(cardNumber);

            var scratchManager = _pickManagerFactory.CreateScratchPickManager(tilesView);
            // The handler is attached before waiting, so the first scratch already reaches the
            // winning service.
            scratchManager.PickedAsync.Fired += tile => OnTileScratchedAsync(tile, cardNumber, purchaseModel, tilesView);
            await scratchManager.WaitPicksAsync(StopToken);
            // A stopped game gets no summary.
            if (IsGameDead)
            {
                return;
            }

            var summaryResult = await _viewsFactory.CreateMinigameSummaryViewAsync(cardNumber, response.ToSummaryModel(), StopToken);
            if (summaryResult.IsCancelled)
            {
                return;
            }

            var summaryView = summaryResult.Result;
            // The close task is created before the popup is added and shown, so a click during
            // ShowAsync is not missed. It is also tied to StopToken.
            var closeTask = TaskUtils.FromEvent(a => summaryView.CloseClicked += a, a => summaryView.CloseClicked -= a, StopToken);
            MiniGameView.AddMinigameSummaryPopup(summaryView);
            await summaryView.ShowAsync();
            await closeTask;
        }

        /// <summary>
        /// A scratch that completes an outcome highlights its tiles and plays the outcome's win.
        /// </summary>
        private async Task OnTileScratchedAsync(ItemSelection tile, int cardNumber, MinigamePurchaseCardResultModel purchaseModel, IGemsCardsTilesView tilesView)
        {
            // Returns true only when this scratch completes an outcome. Only then are the outcome
            // and the matched tiles used.
            if (!_winningService.TryProcessScratch(tile.Index, purchaseModel, out var outcome, out var matchedTiles))
            {
                return;
            }

            // All matched tiles highlight at once on the view's frame pulse, and the win view is
            // built only after they finish.
            await new Parallel(matchedTiles.Select(tilesView.GetTileHighlightAction).ToArray()).StartActionAsync(MiniGameView.FramePulse, StopToken);

            var winViewResult = await _viewsFactory.CreateWinViewAsync(outcome, cardNumber, StopToken);
            if (winViewResult.IsCancelled)
            {
                return;
            }

            using (var winView = winViewResult.Result)
            {
                MiniGameView.AddChild(winView);
                // The checks run in order, so an outcome flagged both as a big win and as a gem
                // win plays the big win. An outcome matching none plays the small win, sized by
                // how many entities it has.
                var animation = outcome.IsBigWin ? winView.GetBigWinAnimation(cardNumber)
                    : outcome.IsGemWin ? winView.GetGemWinAnimation()
                    : outcome.IsChestWin ? winView.GetChestWinAnimation()
                    : winView.GetSmallWinAnimation(outcome.Entities.Count);
                await animation.StartActionAsync(MiniGameView.FramePulse, StopToken);
                // The using block disposes the win view after removal, and also when the animation
                // throws or is cancelled.
                MiniGameView.RemoveChild(winView);
            }
        }

        /// <summary>
        /// A card's info button opens its loot table over the fade; its close button or the fade
        /// closes it.
        /// </summary>
        private async void ShowLootTableInfo(int cardNumber)
        {
            // Each click loads a new loot table view, so two quick clicks can open two popups.
            var lootTableResult = await _viewsFactory.CreateLootTableViewAsync(cardNumber, StopToken);
            if (lootTableResult.IsCancelled)
            {
                return;
            }

            using (var lootTable = lootTableResult.Result)
            {
                // Either the table's close request or a click on the fade completes the wait. Both
                // listeners exist before the popup is shown.
                var closeTask = Task.WhenAny(
                    TaskUtils.FromEvent(a => lootTable.CloseRequested += a, a => lootTable.CloseRequested -= a, StopToken),
                    TaskUtils.FromEvent(a => MiniGameView.FadeClicked += a, a => MiniGameView.FadeClicked -= a, StopToken));
                MiniGameView.ShowFade();
                MiniGameView.AddLootTablePopup(lootTable, cardNumber);
                lootTable.OpenInfo();
                await closeTask;
                // When the game has stopped, StopToken ends the wait and the table is only
                // disposed, without closing or hiding the fade.
                if (IsGameAlive)
                {
                    await lootTable.CloseAsync();
                    MiniGameView.HideFade();
                }
            }
        }

        /// <summary>
        /// Card 1 reads Cards[0]. CloseSelectionIndex (0) would be out of range, so callers must
        /// filter it out first.
        /// </summary>
        private MiniGameCardModel GetCard(int cardNumber) => MiniGameModel.Cards[cardNumber - 1];
    }
}
