/*
 * Drives one bingo card during a round. On initialize it adds child controllers under itself: one
 * for the card's bingo handling, then one per cell in the order of Cells. Between start and stop
 * it listens to the room's pushed-ball and replayed-ball events. A matching pushed ball marks the
 * cell as occurred, and a matching replayed ball marks it as grace-occurred. A card-scrolling
 * event stops all of the card's animations and returns false without reaching the base handler.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Round;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout.Events;

namespace BB.Bingo.RoomBasis.BingoCards.Card {
    internal class CardController : ControllerBase
    {
        private readonly IBingoCard _card;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _eventAggregator;

        public CardController(
            IBingoCard card,
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator eventAggregator)
        {
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _card = card;
        }

        protected override void OnInitialize()
        {
            _createControllerCommand.CreateAndAddController<CardBingoController, IBingoCard>(this, _card);
            _card.Cells.ForEach(c => _createControllerCommand.CreateAndAddController<CardCellController, ICardCell>(this, c));
        }

        protected override void OnStart()
        {
            // Both subscriptions use replay and are removed in OnStop with the same method groups,
            // so the handlers stay active only between start and stop.
            _eventAggregator.Room.BallPushed.SubscribeWithReplay(OnPushedBall);
            _eventAggregator.Room.BallReplayed.SubscribeWithReplay(OnBallReplay);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.BallPushed.Unsubscribe(OnPushedBall);
            _eventAggregator.Room.BallReplayed.Unsubscribe(OnBallReplay);
        }

        protected override void OnDispose()
        {

        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is CardScrollingEvent)
            {
                _card.StopAllAnimations();
                
                return false;
            }

            return base.HandleEvent(e);
        }

        private void OnPushedBall(Room.Common.Communication.Models.PushedBall ballModel)
        {
            // The lookup is keyed by ball number, so a ball that is not on this card changes
            // nothing.
            if (_card.CellsByBallNumbers.TryGetValue(ballModel.Ball, out ICardCell cell))
            {
                cell.IsOccurred = true;

                // For example, if ball 17 is pushed while the card is active but not visible, and
                // cell 17 is not validly daubed, a LostBallEvent bubbles up. If the card is
                // visible, or the cell is already validly daubed, no event is raised.
                if (!_card.View.Visible && _card.IsActive && !cell.IsValidDaubed)
                {
                    DispatchBubblingEvent(LostBallEvent.Default);
                }
            }
        }

        private void OnBallReplay(BingoBall ball)
        {
            // A replayed ball only sets the grace flag and never raises a lost-ball event.
            if (_card.CellsByBallNumbers.TryGetValue(ball.Number, out ICardCell cell))
            {
                cell.IsGraceOccurred = true;
            }
        }
    }
}
