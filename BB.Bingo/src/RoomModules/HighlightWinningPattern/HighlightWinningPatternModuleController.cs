/*
 * Root controller of the module, tied to the round cycle. While started, it publishes a
 * "highlight_pattern" observable set to true. Each cards-buying event replaces the round-cards
 * child with a new one, and the start of the round summary removes that child. OnStop unsubscribes
 * both events and removes the observable entry. At most one round-cards child is held at a time,
 * and between a round summary and the next purchase there is none.
 */
using System;
using BB.Bingo.RoomModules.HighlightWinningPattern.Card;
using BB.Bingo.RoomModules.HighlightWinningPattern.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.HighlightWinningPattern
{
    internal class HighlightWinningPatternModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoDataObservableRepository _dataObservableRepository;

        /// <summary>
        /// This is null before the first purchase and after each round summary starts.
        /// </summary>
        private HighlightWinningPatternRoundCardsController _roundCardsController;

        public HighlightWinningPatternModuleController(BingoEventAggregator bingoEventAggregator, ICreateControllerCommand createControllerCommand, IBingoDataObservableRepository dataObservableRepository)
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
            // The entry is added under this key on start and removed under the same key on stop.
            // The value is always true here.
            _dataObservableRepository.Add<ObservableItem<bool>>("highlight_pattern", new ObservableItem<bool>(true));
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

        private void OnCardsBuying(int cardsCount)
        {
            // The card count is not used, and every buy event replaces the child.
            ActivateRoundCardsController();
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundCardsController();
        }

        /// <summary>
        /// Each cards-buying event overwrites the field with a new child; a controller created
        /// earlier and not yet removed is removed first.
        /// </summary>
        private void ActivateRoundCardsController()
        {
            DeactivateRoundCardsController();
            // The child gets this controller as its parent and uses this controller's ViewContext
            // and Canvas.
            _roundCardsController = _createControllerCommand.CreateAndAddController<HighlightWinningPatternRoundCardsController>(this, null, ViewContext, Canvas, null);
        }
        
        private void DeactivateRoundCardsController()
        {
            this.RemoveIfNotNull(_roundCardsController);
            // Clearing the field after removal keeps a later call from removing the same child
            // again.
            _roundCardsController = null;
        }
    }
}
