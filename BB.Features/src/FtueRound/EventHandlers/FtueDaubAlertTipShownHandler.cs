/*
 * On "daubAlertShown", finds the last ball that matched cells. It shows a daub alert on that
 * ball's first matching cell, continues the daub-alert explanation for the ball, pauses the ball
 * draw and plays the sound for the ball's number.
 */
using System.Linq;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueDaubAlertTipShownHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundSoundsPlayer _soundsPlayer;

        public FtueDaubAlertTipShownHandler(
            IFtueRoundInfoProvider infoProvider,
            IFtueRoundSoundsPlayer soundsPlayer)
        {
            _infoProvider = infoProvider;
            _soundsPlayer = soundsPlayer;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "daubAlertShown")
            {
                if (_infoProvider.RoundModel.Balls.TryGetLastMatchingBall(out FtueBall ball))
                {
                    // First() requires at least one matching cell on the ball, otherwise it throws
                    // InvalidOperationException.
                    view.ShowDaubAlert(ball.MatchingCells.First());
                    // The explanation is started without awaiting, so the balls are paused and the
                    // sound played straight away.
                    view.ContinueDaubAlertExplanationAsync(ball);
                    view.PauseBalls();
                    _soundsPlayer.PlayBingoBallSound(ball.Number);
                }

                // The event counts as handled even when no matching ball exists, in which case
                // nothing is shown.
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
