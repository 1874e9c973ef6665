/*
 * Static frame-pulse wait: a GameTimer counts the time on the supplied pulse, and the task
 * completes without throwing when it elapses or the token is cancelled. The TimeSpan overload
 * converts to float milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Utils
{
    public static class MonosyneTimer
    {
        public static Task WaitSafeAsync(System.TimeSpan timeSpan, IFramePulse framePulse, CancellationToken token)
        {
            return WaitSafeAsync((float) timeSpan.TotalMilliseconds, framePulse, token);
        }
        
        public static async Task WaitSafeAsync(float milliseconds, IFramePulse framePulse, CancellationToken token)
        {
            var taskSource = new TaskCompletionSource<Unit>();
            var timer = new GameTimer(milliseconds, framePulse, GameTimer.TimerMode.ManualUpdate);

            void TimerElapsed()
            {
                taskSource.TrySetResult(Unit.Nothing);
            }
            
            timer.Elapsed += TimerElapsed;
            
            // On cancellation only the Elapsed handler is detached before the task completes; an
            // already cancelled token completes it at once.
            using(token.Register(() =>
            {
                timer.Elapsed -= TimerElapsed;
                taskSource.TrySetResult(Unit.Nothing);
            }))
            {
                await taskSource.Task;
            }
        }
    }
}
