/*
 * Reacts to "ballCalled" by taking the next ball from the current round model and readying, on
 * both the model and the view, each matching cell that is still untouched. Ball calls pause once
 * the model reports no balls left in sequence. Daub alerts are scheduled only when the round
 * defines a delay, and the ball sound plays only if the view allows it. The handler declares Low
 * priority, while the other handlers shown declare Normal.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBallCalledHandler : IFtueRoundEventHandler, IFtueTutorialEventHandler<IFtueRoundView>
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundSoundsPlayer _soundsPlayer;

        public FtueBallCalledHandler(IFtueRoundSoundsPlayer soundsPlayer, IFtueRoundInfoProvider infoProvider)
        {
            _soundsPlayer = soundsPlayer;
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Low;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "ballCalled")
            {
                var roundModel = _infoProvider.RoundModel;
                // The ball is taken before HasBallsInSequence is read, so the pause check below
                // reflects the sequence after this ball.
                var ball = roundModel.Balls.ReceiveBall();
                
                if (!roundModel.HasBallsInSequence)
                {
                    view.PauseBalls();
                }

                foreach (var cell in ball.MatchingCells)
                {
                    // Only cells in the Default state change. A cell already past that state, such
                    // as one readied by a powerup, keeps its state and gets no alert.
                    if (cell.State == FtueCellState.Default)
                    {
                        cell.MarkReadyForDaub();
                        view.MarkCellReadyForDaub(cell);

                        // DaubAlertShowDelayMs is null when the round sets no delay, and then no
                        // alert is scheduled for the cell.
                        if (roundModel.DaubAlertShowDelayMs.HasValue)
                        {
                            view.PostDaubAlertEventWithDelay(cell, roundModel.DaubAlertShowDelayMs.Value);
                        }
                    }
                }

                // Muting the sound does not change the result: the event still counts as handled.
                if (view.BallSoundsAllowed)
                    _soundsPlayer.PlayBingoBallSound(ball.Number);

                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
