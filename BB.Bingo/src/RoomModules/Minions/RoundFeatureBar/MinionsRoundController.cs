/*
 * Builds a minions controller for each bingo card once the round's cards load, and builds
 * notification controllers for the preview cards. Card configs, bingo cards and preview cards
 * arrive on separate events in any order, and configs and preview cards are subscribed with
 * replay. Configs must come before the bingo cards; otherwise a room error is raised and no card
 * controllers are built. Preview cards that arrive before the bingo cards are held and replayed
 * afterwards. Each batch of controllers is created together through CreateAllOrDisposeAsync and
 * added as children only if that call is not cancelled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Notification;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Commands;
using BB.Controllers;
using BB.UnitOfWork;
using BB.Utils;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar {
    internal class MinionsRoundController : ControllerBase {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IMinionsCommunicationService _minionsCommunicationService;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly MinionsRoundModel _minionsRoundModel;

        public MinionsRoundController(ICreateControllerCommand createControllerCommand,
                                        IMinionsCommunicationService minionsCommunicationService,
                                        BingoEventAggregator bingoEventAggregator,
                                        IMinionsInfoProvider minionsInfoProvider) {
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
            _minionsCommunicationService = minionsCommunicationService;
            // The round model is taken once here, and its IsNotificationActive flag is read each
            // time preview cards are handled.
            _minionsRoundModel = minionsInfoProvider.RoundModel;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Set only when configs were already present. While it is null, preview cards are held
        /// rather than handled.
        /// </summary>
        private IReadOnlyList<IBingoCard> _cards;
        /// <summary>
        /// Holds the latest preview cards that came before the bingo cards; a later early batch
        /// replaces an earlier one.
        /// </summary>
        private IReadOnlyList<IPreviewCardView> _pendingPreviewCards;
        private MinionsCardConfigsModel _configsModel;

        private bool CardConfigsReceived => _configsModel != null;

        protected override void OnInitialize() {
        }

        protected override void OnStart() {
            // Subscribed without replay, unlike the other two, so a card load raised before
            // OnStart is not seen.
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.PreviewCardsLoaded.SubscribeWithReplay(OnPreviewCardsLoaded);
            _minionsCommunicationService.CardConfigsReceived.SubscribeWithReplay(OnMinionsCardConfigsReceived);
        }

        protected override void OnStop() {
            _minionsCommunicationService.CardConfigsReceived.Unsubscribe(OnMinionsCardConfigsReceived);
            _bingoEventAggregator.Room.PreviewCardsLoaded.Unsubscribe(OnPreviewCardsLoaded);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose() {
        }

        private void OnMinionsCardConfigsReceived(MinionsCardConfigsModel model) {
            _configsModel = model;
        }

        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards) {
            if (CardConfigsReceived) {
                // Assigned before the controllers are created, so preview cards arriving during
                // that await are handled at once rather than held.
                _cards = cards;
                await CreateCardControllersAsync();
                if (_pendingPreviewCards != null) {
                    // Cleared before the replay, so the held list is used once and the replayed
                    // call, now seeing _cards, goes on to create notifications.
                    var previewCards = _pendingPreviewCards;
                    _pendingPreviewCards = null;
                    OnPreviewCardsLoaded(previewCards);
                }
            } else {
                // Reported as a room error rather than thrown. _cards stays null, so any later
                // preview cards are only held.
                var minionsException = new BingoGameException(35028, "Minions data hasn't been received before round start");
                _bingoEventAggregator.Room.RoomError.Raise(minionsException);
            }
        }

        /// <summary>
        /// Indexes _cards by preview position, so it waits until _cards is set and relies on it having
        /// at least as many entries as preview cards, in the same order.
        /// </summary>
        private async void OnPreviewCardsLoaded(IReadOnlyList<IPreviewCardView> previewCards) {
            if (_cards == null) {
                _pendingPreviewCards = previewCards;
                return;
            }
            if (_minionsRoundModel.IsNotificationActive) {
                await ActivatePreviewCardNotificationControllersAsync(previewCards);
            }
        }

        private async Task CreateCardControllersAsync() {
            var tasks = new Task<Core.OperationResult<MinionsCardController>>[_cards.Count];
            for (int i = 0; i < _cards.Count; i++) {
                var bingoCard = _cards[i];
                // Every bingo card needs a progress bar config with its Id; First throws when none
                // matches.
                var progressBarConfig = _configsModel.ProgressBarConfigs.First(x => x.CardId == bingoCard.Id);
                // Uses StopToken, so stopping the controller cancels creation still in progress.
                tasks[i] = _createControllerCommand.CreateControllerAsync<MinionsCardController, MinionsCardController.Parameters>(
                    new MinionsCardController.Parameters(bingoCard, progressBarConfig, _configsModel.MaxMinions),
                    token: StopToken);
            }

            var result = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, tasks.WrapTasksWithFunc());
            if (result.IsCancelled) {
                return;
            }

            // Reached only when creation was not cancelled; every created card controller becomes
            // a child of this one.
            result.Result.ForEach(AddController);
        }

        private async Task ActivatePreviewCardNotificationControllersAsync(IReadOnlyList<IPreviewCardView> previewCardViews) {
            var tasks = new Task<Core.OperationResult<MinionsPreviewCardsNotificationController>>[previewCardViews.Count];
            for (int i = 0; i < previewCardViews.Count; i++) {
                // Pairs preview card i with bingo card i, so both lists must share order and
                // _cards must be at least as long.
                var bingoCard = _cards[i];
                // Each preview view must implement IMinionsPreviewCardView, or the cast throws.
                var previewCardView = (IMinionsPreviewCardView)previewCardViews[i];
                // Parented to this controller's Canvas.
                tasks[i] = _createControllerCommand.CreateControllerAsync<MinionsPreviewCardsNotificationController, MinionsPreviewCardsNotificationController.Parameters>(
                    new MinionsPreviewCardsNotificationController.Parameters(bingoCard, previewCardView), 
                    parentNode: Canvas);
            }

            var result = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, tasks.WrapTasksWithFunc());
            if (result.IsCancelled) {
                return;
            }

            result.Result.ForEach(AddController);
        }
    }
}
