/*
 * Creates one hidden-items card controller per bingo card for a round, once both the per-card
 * configs and the loaded cards are known. Configs come from the communication service and are kept
 * in _configsModel. BingoCardsLoaded then matches each card to its config by card number and
 * creates all card controllers together. They are added as children only if the creation was not
 * cancelled. Configs must arrive before the cards, and only once; in builds without DEV_BUILD,
 * cards that arrive first are reported as an error and a second set of configs replaces the first.
 */
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.HiddenItems.Common.Communication.Services;
using BB.Bingo.RoomModules.HiddenItems.Common.Models;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.UnitOfWork;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar
{
    internal class HiddenItemsRoundController : ControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IErrorHandler _errorHandler;
        private readonly IHiddenItemsCommunicationService _hiddenItemsCommunicationService;

        private HiddenItemsCardConfigsModel _configsModel;

        /// <summary>
        /// A null _configsModel means no configs have arrived yet for this round.
        /// </summary>
        private bool CardConfigsReceived => _configsModel != null;

        public HiddenItemsRoundController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator,
            IHiddenItemsCommunicationService hiddenItemsCommunicationService,
            IErrorHandler errorHandler)
        {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _hiddenItemsCommunicationService = hiddenItemsCommunicationService;
            _errorHandler = errorHandler;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            // Replay delivers configs that were received before this controller existed, since the
            // module controller creates it only when cards are bought.
            _hiddenItemsCommunicationService.CardConfigsReceived.SubscribeWithReplay(OnHiddenItemsCardConfigsReceived);
        }

        protected override void OnStop()
        {
            _hiddenItemsCommunicationService.CardConfigsReceived.Unsubscribe(OnHiddenItemsCardConfigsReceived);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose() { }

        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // If configs are missing, no card controllers are created for this round.
            if (CardConfigsReceived)
            {
                await CreateCardControllersAsync(cards);
            }
            else
            {
                // With DEV_BUILD defined this call throws. Without it, the Conditional attribute
                // removes the call and only the reportable error is raised.
                ThrowCreatingCardControllersBeforeConfigsReceivedException();
				_errorHandler.Handle(new ReportableError(35023,
                    "Cards progress bars started creating before configs received."));
            }
        }

        private void OnHiddenItemsCardConfigsReceived(HiddenItemsCardConfigsModel model)
        {
            if (CardConfigsReceived)
            {
                // Outside DEV_BUILD this check does nothing, and the new model replaces the stored
                // one.
                ThrowCardConfigsReceivedTwiceException();
            }

            _configsModel = model;
        }

        private async Task CreateCardControllersAsync(IReadOnlyList<IBingoCard> cards)
        {
            // The array is sized by the number of cards and indexed by card position. Slots for
            // skipped cards stay null and are left out of the creation below.
            var tasks = new Task<Core.OperationResult<HiddenItemsCardController>>[cards.Count];
            for (var i = 0; i < cards.Count; i++)
            {
                var bingoCard = cards[i];
                // Configs are matched by cardNumber against the card's Id; the first match is
                // used.
                var config = _configsModel.cardsConfig
                    .FirstOrDefault(x => x.cardNumber == bingoCard.Id);
                // Every card gets the same slot count, symbolsForBingo, from the shared model.
                var panelItemsCount = _configsModel.symbolsForBingo;

                if (config == null)
                {
                    // A card without a config is reported and skipped, leaving its slot null; the
                    // throw applies only in DEV_BUILD.
                    ThrowMissingConfigsForCreatingCardControllerException();
					_errorHandler.Handle(new ReportableError(35025,
                        $"Configs for creating card controller #{bingoCard.Id} weren't received."));
                    continue;
                }

                tasks[i] = _createControllerCommand.CreateControllerAsync<HiddenItemsCardController,
                    HiddenItemsCardController.Parameters>(
                    new HiddenItemsCardController.Parameters(
                        bingoCard,
                        config,
                        panelItemsCount),
                    stopToken: StopToken);
            }

            // Null slots are filtered out, and the remaining creation tasks are handed over
            // together under StopToken.
            var cardControllersCreationResult =
                await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, tasks.Where(t => t is not null).WrapTasksWithFunc());

            // Controllers are attached as children only when creation was not cancelled, so a
            // round stopped during creation gets none.
            if (!cardControllersCreationResult.IsCancelled)
            {
                cardControllersCreationResult.Result.ForEach(AddController);
            }
        }

        /// <summary>
        /// These helpers are called only when DEV_BUILD is defined, so in development builds each
        /// broken order becomes an exception.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private static void ThrowCardConfigsReceivedTwiceException()
        {
            throw new InvalidOperationException("Cards configs were received twice.");
        }

        [Conditional("DEV_BUILD")]
        private static void ThrowMissingConfigsForCreatingCardControllerException()
        {
            throw new InvalidOperationException("Configs for creating card controller weren't received.");
        }

        [Conditional("DEV_BUILD")]
        private static void ThrowCreatingCardControllersBeforeConfigsReceivedException()
        {
            throw new InvalidOperationException("Card controllers started creating before configs received.");
        }
    }
}
