/*
 * Drives a cycling progress value. Reset sets the value, StartCyclingAsync runs for durationMs at
 * a rate given in cycles per minute, and Stop halts the cycling.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame
{
    internal interface IWomenSoccerProgressBarCycleProcessor
    {
        float CurrentProgress { get; }

        void Reset(float progressValue);
        Task StartCyclingAsync(float cyclesPerMinute, int durationMs, CancellationToken token);
        void Stop();
    }
}
