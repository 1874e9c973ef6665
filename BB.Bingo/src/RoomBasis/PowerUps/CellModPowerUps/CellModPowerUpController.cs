/*
 * Runs a cell-mod power-up for one activation. On start it releases the charger, sends a card
 * update request for its power-up type and listens for card deactivation, then waits for a round
 * update that carries the new card data. Each card's mods are converted, and any mod that lands on
 * a cell already having that mode active is turned into a free space. Active cards then get their
 * mods applied together. The converted models are kept so that a card deactivated later still
 * receives them, and once the updates finish the base completes the controller with a success
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.PowerUps.Models;
using BB.Logging;
using BB.Utils;
using Telrania.BB.BingoClient.Ioc.Contract.Attributes;
using XLog;

namespace BB.Bingo.RoomBasis.PowerUps.CellModPowerUps
{
    internal class CellModPowerUpController : PowerUpControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CellModPowerUpController), LogCategory.Bingo);

        private readonly IBingoCardsDataConverter _cardsConverter;
        private readonly IErrorHandler _errorHandler;

        /// <summary>
        /// Models from the latest round update. This is null until one arrives, and while it is
        /// null OnCardDeactivated does nothing.
        /// </summary>
        private IReadOnlyCollection<BingoCardModel> _cardsToUpdate;

        public CellModPowerUpController(
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            PowerUpControllerParameters parameters,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IBingoCardsDataConverter cardsConverter,
            IErrorHandler errorHandler)
            : base(bingoSession, eventAggregator, bingoCardsCommunicationService, parameters)
        {
            _cardsConverter = cardsConverter;
            _errorHandler = errorHandler;
        }

        public override bool HasFastInitialization => true;

        protected override void OnStart()
        {
            base.OnStart();
            
            Charger.ReleasePowerUp();
            
            // Only PowerUpType is set here; the base stamps the auto-release flag onto the model
            // before sending it.
            SendCardsUpdateRequest(new PowerUpDataModel(Type));

            foreach (IBingoCard card in Cards)
            {
                // These handlers are removed again in OnStop, so they only fire while the
                // controller is running.
                card.Deactivated += OnCardDeactivated;
            }
        }

        protected override void OnStop()
        {
            foreach (IBingoCard card in Cards)
            {
                card.Deactivated -= OnCardDeactivated;
            }
            
            base.OnStop();
        }

        protected override async void OnRoundUpdated(BingoRoundDataModel roundData)
        {
            // Missing card data is reported but still falls through to the base call below, so the
            // controller completes with Success even in that case.
            if (roundData.cards == null)
            {
                _errorHandler.Handle(
                    new ReportableError(
                        30012,
                        $"Card haven't been received: roundId: {roundData.round_id}, numCards: {roundData.numCards}"));
            }
            else
            {
                _cardsToUpdate = ConvetToCardsModels(roundData.cards);
                // Awaited so that the base call, which completes the controller, runs only after
                // every active card has finished its mod update.
                await UpdateCardsAsync(_cardsToUpdate);
            }
            
            base.OnRoundUpdated(roundData);
        }

        private IReadOnlyCollection<BingoCardModel> ConvetToCardsModels(BingoCardDataModel[] cardsData)
        {
            List<BingoCardModel> list = new List<BingoCardModel>();

            foreach (BingoCardDataModel cardData in cardsData)
            {
                // First throws if a card id in the round data has no matching controller card, so
                // every received id must belong to Cards.
                IBingoCard card = Cards.First(c => c.Id == cardData.cardId);
                
                BingoCardModel model = _cardsConverter.ToModel(cardData);
                model.Mods.ForEach(m => CorrectCellMods(m, card));
                
                list.Add(model);
            }

            return list;
        }
        
        private void CorrectCellMods(CellModModel mod, IBingoCard card)
        {
            // Example: a SmallCoin mod at index 12, on a cell that already has SmallCoin active,
            // is reported twice (the general report, then the coin, treasure and instant-win one)
            // and is rewritten to FreeSpace. A mod whose index has no cell is left as it is.
            if (card.CellsByIndexes.TryGetValue(mod.Index, out var cell)
                && cell.WithActiveMode(mod.Type))
            {
                _errorHandler.Handle(
                    new ReportableError(
                        30036, $"Mod type = {mod.Type}"));
                if (mod.Type.In(
                    BingoModifiers.SmallCoin, BingoModifiers.BigCoin, BingoModifiers.Treasure,
                    BingoModifiers.InstantWin))
                {
                    _errorHandler.Handle(new ReportableError(30023));
                }

                // Changes the model in place, so the corrected type is what both UpdateCardsAsync
                // and a later OnCardDeactivated apply.
                mod.Type = BingoModifiers.FreeSpace;
            }
        }

        private async void OnCardDeactivated(IBingoCard card)
        {
            if (_cardsToUpdate == null) return;

            // A card missing from the last update is skipped. The mods go out with false as the
            // second argument, unlike the true passed for active cards.
            BingoCardModel model = _cardsToUpdate.FirstOrDefault(m => m.CardId == card.Id);
            if (model != null)
                await card.UpdateModsAsync(model.Mods, false, StopToken);
        }

        private async Task UpdateCardsAsync(IReadOnlyCollection<BingoCardModel> cardModels)
        {
            Log.Info("Updating cards");

            List<Task> tasks = new List<Task>(cardModels.Count);

            foreach (BingoCardModel cardModel in cardModels)
            {
                IBingoCard card = Cards.First(c => c.Id == cardModel.CardId);
                // Inactive cards are skipped here; OnCardDeactivated covers cards that deactivate
                // after the update arrives.
                if (card.IsActive)
                {
                    Task task = card.UpdateModsAsync(cardModel.Mods, true, StopToken);
                    tasks.Add(task);
                }
            }

            // All updates run concurrently and share StopToken; an empty list completes at once.
            await Task.WhenAll(tasks);
        }
    }
}
