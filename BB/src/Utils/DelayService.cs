/*
 * Waits a number of milliseconds counted by a GameTimer on a frame pulse, by default the game's
 * pulse taken at construction. The task completes without throwing whether the time elapses or the
 * token is cancelled, so callers check the token afterwards.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Environment = Monosyne.Environment;

namespace BB.Utils
{

    public class DelayService : IDelayService
    {
        private readonly IFramePulse _framePulse;

        // Avoid using directly! Needed for DI initialization at the very beginning
        public DelayService(Game game)
        {
            _framePulse = game.FramePulse;
        }

        public Task WaitSafeAsync(float milliseconds, CancellationToken cancellationToken)
        {
            return WaitSafeAsync(milliseconds, _framePulse, cancellationToken);
        }

        public async Task WaitSafeAsync(float milliseconds, IFramePulse pulseSource,
            CancellationToken cancellationToken)
        {
            var taskSource = new TaskCompletionSource<Unit>();
            var timer = new GameTimer(milliseconds, pulseSource, GameTimer.TimerMode.ManualUpdate);

            void TimerElapsed()
            {
                taskSource.TrySetResult(Unit.Nothing);
            }

            timer.Elapsed += TimerElapsed;
            // An already cancelled token runs this callback at once, so the await returns
            // immediately. Disposing the registration after the await keeps a later cancellation
            // away from the timer.
            using (cancellationToken.Register(() =>
            {
                timer.Elapsed -= TimerElapsed;
                timer.Stop();
                taskSource.TrySetResult(Unit.Nothing);
            }))
            {
                await taskSource.Task;
            }
        }
    }
}
