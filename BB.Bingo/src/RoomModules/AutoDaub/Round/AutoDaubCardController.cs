/*
 * Daubs one card's cells automatically as balls are called. Balls that arrive while the card is
 * frozen are stored and daubed once this card is unfrozen. Each daub waits the configured delay,
 * then presses the cell as the auto-daub feature.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Controllers;
using BB.Logging;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Bingo.RoomModules.AutoDaub.Round
{
    internal class AutoDaubCardController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;

        private readonly IBingoCard _card;

        private readonly int _autoDaubDelayMs;

        /// <summary>
        /// Ball numbers called during a freeze; the set drops repeats, and the order in which it is
        /// enumerated on unfreeze is not guaranteed.
        /// </summary>
        private readonly HashSet<int> _pushedBalls;

        public AutoDaubCardController(
                Parameters parameters,
                BingoEventAggregator bingoEventAggregator
        ) {
            _bingoEventAggregator = bingoEventAggregator;
            _card = parameters.Card;
            _autoDaubDelayMs = parameters.AutoDaubDelayMs;
            _pushedBalls = new HashSet<int>();
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize(){}

        protected override void OnStart(){
            _bingoEventAggregator.Room.BallPushed.SubscribeWithReplay(OnBallPushed);
            _bingoEventAggregator.Room.CardUnfreezed.Subscribe(OnCardUnfreezed);
        }

        protected override void OnStop(){
            _bingoEventAggregator.Room.BallPushed.Unsubscribe(OnBallPushed);
            _bingoEventAggregator.Room.CardUnfreezed.Unsubscribe(OnCardUnfreezed);
        }

        protected override void OnDispose() { }

        private void OnBallPushed(PushedBall pushedBall) {

            if (!_card.IsFrozen) {
                DaubCell(pushedBall.Ball);
            }
            else {
                _pushedBalls.Add(pushedBall.Ball);
            }
        }

        private void OnCardUnfreezed(int cardId) {

            // Unfreeze events for other cards are ignored, as is this card's own event when the
            // card is no longer active; in that case the stored balls are kept.
            if (_card.IsActive && cardId == _card.Id) {
                _pushedBalls.ForEach(DaubCell);
                _pushedBalls.Clear();
            }
        }

        private async void DaubCell(int number)
        {
            // Skips numbers not on the card, inactive cells and cells that are already validly
            // daubed; these checks run before the delay starts.
            if (_card.IsActive && _card.CellsByBallNumbers.TryGetValue(number, out var cell) && cell.IsActive && !cell.IsValidDaubed) {
                
                await MonosyneTimer.WaitSafeAsync(_autoDaubDelayMs, cell.View.FramePulse, StopToken);
                
                // The delay can end after the controller has been stopped or disposed, and in that
                // case the cell is left alone.
                if (IsControllerDead)
                    return;
                
                cell.SetDaubState(false, true);
                cell.ForcePress(CellPressInitiator.AutoDaubFeature);
            }
        }

        public class Parameters
        {
            public readonly IBingoCard Card;
            public readonly int AutoDaubDelayMs;

            public Parameters(IBingoCard card, int autoDaubDelayMs){
                Card = card;
                AutoDaubDelayMs = autoDaubDelayMs;
            }
        }
    }
}
