/*
 * Whenever a set of bingo cards is loaded while this controller is started, it creates one card
 * highlight controller as its own child for each card. It hands each card in through that
 * controller's Parameters. The subscription lives from OnStart to OnStop.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Events;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Card
{
    internal class HighlightWinningPatternRoundCardsController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public HighlightWinningPatternRoundCardsController(BingoEventAggregator bingoEventAggregator, ICreateControllerCommand createControllerCommand)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
        }
        
        public override bool HasFastInitialization => true;
        
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose()
        {
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // Each load event creates new children for every card in the list, and none are
            // removed here. An empty list creates nothing.
            foreach (var card in cards)
            {
                var parameters = new HighlightWinningPatternCardController.Parameters(card);
                _createControllerCommand.CreateAndAddController<HighlightWinningPatternCardController, HighlightWinningPatternCardController.Parameters>(this, parameters);
            }
        }
    }
}
