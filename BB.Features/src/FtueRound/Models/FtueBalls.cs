/*
 * Scripted ball sequence handed out strictly in list order; a private counter tracks how far the
 * draw has gone, and each ball's IsReceived flag records that it was drawn.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FtueRound.Models
{
    public class FtueBalls
    {
        private readonly IReadOnlyList<FtueBall> _balls;
        private int _counter;

        public FtueBalls(IReadOnlyList<FtueBall> balls)
        {
            _balls = balls;
        }

        public IEnumerable<FtueBall> AllBalls => _balls;

        public IEnumerable<FtueBall> ReceivedBalls => _balls.Where(b => b.IsReceived);
        public IEnumerable<FtueBall> RemainingBalls => _balls.Where(b => !b.IsReceived);

        public FtueBall ReceiveBall()
        {
            // Callers must stop after the last ball, because a further call indexes past the end
            // of the list.
            var ball = _balls[_counter++];
            ball.IsReceived = true;
            return ball;
        }

        public bool TryGetLastMatchingBall(out FtueBall ball)
        {
            // Balls are received in list order, so the last match in list order is the most
            // recently drawn ball that has matching cells.
            ball = ReceivedBalls.LastOrDefault(b => b.HasMatchingCells);
            return ball != null;
        }
    }
}
