/*
 * Timer component that reports its duration in milliseconds along with a count of second states,
 * and that can be shown, started and reset.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.MiniGame.Timer
{
    public interface ITimerComponent
    {
        float GetTimerDurationMs(out int secondsStates);
        Task ShowTimerAsync();
        Task StartTimerAsync(CancellationToken token, int timerSecondStatesCount);
        Task ResetAsync();
    }
}
