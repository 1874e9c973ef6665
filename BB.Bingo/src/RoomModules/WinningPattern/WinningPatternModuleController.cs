/*
 * Ties a per-round cards controller to the room's round lifecycle. OnStart publishes a
 * "highlight_pattern" flag set to true and subscribes to the cards-buying and
 * round-summary-started events. Buying cards creates a WinningPatternRoundCardsController, and the
 * start of the round summary removes it. OnStop unsubscribes both handlers and removes the flag,
 * so every start should be matched by a stop.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WinningPattern.Card;
using BB.Bingo.RoomModules.WinningPattern.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.WinningPattern
{
    internal class WinningPatternModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoDataObservableRepository _dataObservableRepository;
        /// <summary>
        /// Assigned each time cards are bought and passed to removal when the round summary starts;
        /// it stays null until the first purchase.
        /// </summary>
        private WinningPatternRoundCardsController _roundCardsController;

        public WinningPatternModuleController(
            BingoEventAggregator bingoEventAggregator,
            ICreateControllerCommand createControllerCommand,
            IBingoDataObservableRepository dataObservableRepository)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
            _dataObservableRepository = dataObservableRepository;
        }

        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // OnStop removes the same key with the same literal, so both strings must change
            // together.
            _dataObservableRepository.Add("highlight_pattern",
                                          new ObservableItem<bool>(true));
            
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _dataObservableRepository.Remove("highlight_pattern");
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// cardsCount is ignored; any purchase triggers activation.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            ActivateRoundCardsController();
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundCardsController();
        }
        
        private void ActivateRoundCardsController()
        {
            // Created with this controller as owner, placed under this controller's Canvas and
            // given the same ViewContext.
            _roundCardsController = _createControllerCommand.CreateAndAddController<WinningPatternRoundCardsController>(this,
                                                            viewContext: ViewContext, parent: Canvas);
        }

        private void DeactivateRoundCardsController()
        {
            // Removes the round-cards controller from the most recent purchase; the true flag is
            // passed through to the removal helper.
            this.RemoveIfNotNull(_roundCardsController, true);
        }
    }
}
